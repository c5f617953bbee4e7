using System;
using System.Windows.Forms;
using BaseLib.Param;
using PerseusLibS;

namespace PerseusLib.Forms{
	/// <summary>
	/// The paste parameter with its control: the column-type selector filled from the header of
	/// the pasted text.
	/// </summary>
	[Serializable]
	public class PerseusPasteMatrixParamWf : PerseusPasteMatrixParam, IParameterWf{
		private readonly string text;

		public PerseusPasteMatrixParamWf(string name, string text) : base(name){
			this.text = text;
		}

		public IParameterControl CreateControl(){
			return new PasteMatrixParameterControl(this, new PerseusPasteMatrixControl(new string[0], text){Height = 400});
		}

		/// <summary>Writes the choice of a PerseusPasteMatrixControl into a paste parameter.</summary>
		internal class PasteMatrixParameterControl : IParameterControl{
			private readonly PerseusPasteMatrixParam param;
			private readonly PerseusPasteMatrixControl control;

			public PasteMatrixParameterControl(PerseusPasteMatrixParam param, PerseusPasteMatrixControl control){
				this.param = param;
				this.control = control;
			}

			public Control Control => control;

			/// <summary>Takes the column types and filters chosen into the parameter; gives no error.</summary>
			public string WriteValue(){
				param.Value = control.Value;
				param.SubParams = control.GetSubParameterValues();
				return null;
			}
		}
	}
}

using System;
using PerseusApi.Document;
using PerseusApi.Generic;

namespace PerseusLibS.Data.Matrix{
	/// <summary>
	/// A text document, as processings give it beside their data. No activity works on it; each
	/// one answers with the error string of InternalData.
	/// </summary>
	[Serializable]
	public class DocumentData : DataWithAnnotationRows, IDocumentData{
		public override DataType DataType => DataType.Document;
		public string Text{ get; set; } = "";

		public override IData CreateNewInstance(){
			return new DocumentData();
		}

		public override void Clear(){
			Text = "";
			ClearColumnsAndRows();
		}
	}
}

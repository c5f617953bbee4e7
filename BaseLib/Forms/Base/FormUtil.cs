using System.Windows.Forms;

namespace BaseLib.Forms.Base{
	public static partial class FormUtil{
		/// <summary>
		/// A new SimpleScrollableControl filling a wrapper panel; the caller adds the wrapper (its
		/// Parent) to the layout.
		/// </summary>
		public static SimpleScrollableControl CreateSimpleScrollableControl(){
			Panel wrapper = new Panel{Dock = DockStyle.Fill, Margin = new Padding(0)};
			SimpleScrollableControl control = new SimpleScrollableControl{Dock = DockStyle.Fill};
			wrapper.Controls.Add(control);
			return control;
		}
	}
}

// temporary copy, replaced on merge by the BaseLib branch's version.
using System.Windows.Forms;

namespace BaseLib.Param{
	/// <summary>The control that edits one parameter in the parameter dialog.</summary>
	public interface IParameterControl{
		Control Control{ get; }
		string WriteValue();
	}

	/// <summary>A parameter that brings its own Windows Forms control.</summary>
	public interface IParameterWf{
		IParameterControl CreateControl();
	}
}

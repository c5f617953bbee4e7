using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BaseLibS.Param;

namespace BaseLib.Param{
	/// <summary>The control that edits one parameter in a parameter panel.</summary>
	public interface IParameterControl{
		Control Control{ get; }

		/// <summary>Writes the control's state into its parameter; returns an error text or null.</summary>
		string WriteValue();
	}

	/// <summary>Implemented by parameter classes that bring their own control.</summary>
	public interface IParameterWf{
		IParameterControl CreateControl();
	}

	/// <summary>
	/// Creates the control of a parameter: the parameter's own (IParameterWf), then one registered
	/// for its type (or a base type), then the built-in controls.
	/// </summary>
	public static class ParameterControls{
		private static readonly Dictionary<Type, Func<Parameter, IParameterControl>> registry =
			new Dictionary<Type, Func<Parameter, IParameterControl>>();

		/// <summary>For parameter types of libraries that cannot reference Windows Forms.</summary>
		public static void Register(Type parameterType, Func<Parameter, IParameterControl> create){
			lock (registry){
				registry[parameterType] = create;
			}
		}

		public static IParameterControl Create(Parameter parameter){
			if (parameter is IParameterWf wf){
				return wf.CreateControl();
			}
			lock (registry){
				for (Type t = parameter.GetType(); t != null; t = t.BaseType){
					if (registry.TryGetValue(t, out Func<Parameter, IParameterControl> create)){
						return create(parameter);
					}
				}
			}
			return BuiltinParameterControls.Create(parameter);
		}
	}
}

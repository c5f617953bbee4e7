/*
 * Keeps parameters in the order they were given; the list constructors skip null entries. Lookup
 * by name returns the first match, so a later parameter with a duplicate name is never found.
 * Clone copies each parameter through its own Clone.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BaseLibS.Param{
	/// <summary>
	/// An ordered list of parameters, looked up by name.
	/// </summary>
	[Serializable]
	public class Parameters : ICloneable{
		private List<Parameter> parameters = new List<Parameter>();

		public Parameters(params Parameter[] param) : this((IList<Parameter>) param){
		}

		public Parameters(IList<Parameter> param){
			if (param != null){
				parameters.AddRange(param.Where(p => p != null));
			}
		}

		public Parameters(){
		}

		public int Count => parameters.Count;
		public Parameter this[int index] => parameters[index];
		public Parameter[] GetAllParameters() => parameters.ToArray();

		public void AddParameter(Parameter p){
			parameters.Add(p);
		}

		public Parameter GetParam(string name){
			// Null when no parameter has this name.
			return parameters.FirstOrDefault(p => p.Name == name);
		}

		public Parameter<T> GetParam<T>(string name){
			// Also throws when the name exists but the value type differs, e.g. GetParam<int> on a
			// DoubleParam.
			return GetParam(name) as Parameter<T> ??
				throw new ArgumentException("Parameter " + name + " of type " + typeof(T).Name + " not found.");
		}

		public ParameterWithSubParams<T> GetParamWithSubParams<T>(string name){
			return GetParam(name) as ParameterWithSubParams<T> ??
				throw new ArgumentException("Parameter " + name + " with sub-parameters not found.");
		}

		public IDropTarget[] GetDropTargets(){
			return parameters.OfType<IDropTarget>().ToArray();
		}

		public object Clone(){
			return new Parameters(parameters.Select(p => (Parameter) p.Clone()).ToArray());
		}
	}
}

using System;

namespace BaseLibS.Param{
	/// <summary>
	/// One named setting of an activity. Its value is held by the typed subclass; the parameter
	/// dialog shows a control for it and writes the user's choice back.
	/// </summary>
	[Serializable]
	public abstract class Parameter : ICloneable{
		public string Name{ get; }
		public string Help{ get; set; }
		public string Url{ get; set; }
		public bool Visible{ get; set; } = true;
		public int ParamNameWidth{ get; set; } = 250;
		public int TotalWidth{ get; set; } = 1050;

		protected Parameter(string name){
			Name = name;
		}

		public abstract string StringValue{ get; set; }
		public abstract void ResetValue();

		public virtual object Clone(){
			return MemberwiseClone();
		}

		public override string ToString(){
			return Name + ": " + StringValue;
		}
	}

	[Serializable]
	public abstract class Parameter<T> : Parameter{
		public T Value{ get; set; }
		public T Default{ get; protected set; }

		protected Parameter(string name) : base(name){
		}

		public override void ResetValue(){
			Value = Default;
		}
	}

	/// <summary>
	/// A parameter whose chosen value selects one of several sub-parameter sets.
	/// </summary>
	[Serializable]
	public abstract class ParameterWithSubParams<T> : Parameter<T>{
		protected ParameterWithSubParams(string name) : base(name){
		}

		public abstract Parameters GetSubParameters();
	}

	/// <summary>Parameters that accept a file dropped on the window.</summary>
	public interface IDropTarget{
		void Drop(string file);
	}
}

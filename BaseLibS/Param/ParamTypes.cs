/*
 * Concrete parameter types, each keeping a typed Value and a Default set at construction, with
 * StringValue turning the value into text and back. Choice types store indices into their Values
 * list rather than the chosen strings. Array-valued types copy their arrays for Default and in
 * Clone, because the base MemberwiseClone would otherwise share them. The sub-parameter types
 * choose one Parameters set from their current value.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace BaseLibS.Param{
	[Serializable]
	public class StringParam : Parameter<string>{
		public StringParam(string name, string value = "") : base(name){
			Value = Default = value;
		}

		public override string StringValue{
			get => Value;
			set => Value = value;
		}
	}

	[Serializable]
	public class DoubleParam : Parameter<double>{
		public DoubleParam(string name, double value = 0) : base(name){
			Value = Default = value;
		}

		public override string StringValue{
			// Invariant culture keeps the text the same on every locale, e.g. 1.5 is always "1.5",
			// never "1,5"; Parse throws on text that is no number.
			get => Value.ToString(CultureInfo.InvariantCulture);
			set => Value = double.Parse(value, CultureInfo.InvariantCulture);
		}
	}

	[Serializable]
	public class IntParam : Parameter<int>{
		public IntParam(string name, int value = 0) : base(name){
			Value = Default = value;
		}

		public override string StringValue{
			get => Value.ToString(CultureInfo.InvariantCulture);
			set => Value = int.Parse(value, CultureInfo.InvariantCulture);
		}
	}

	[Serializable]
	public class BoolParam : Parameter<bool>{
		public BoolParam(string name, bool value = false) : base(name){
			Value = Default = value;
		}

		public override string StringValue{
			// bool.ToString gives "True" or "False", which bool.Parse reads back.
			get => Value.ToString();
			set => Value = bool.Parse(value);
		}
	}

	/// <summary>One choice out of Values; the value is the chosen index.</summary>
	[Serializable]
	public class SingleChoiceParam : Parameter<int>{
		public IList<string> Values{ get; set; } = new string[0];

		public SingleChoiceParam(string name, int value = 0) : base(name){
			Value = Default = value;
		}

		public override string StringValue{
			// An index outside Values, such as -1, reads back as an empty string.
			get => Value >= 0 && Value < Values.Count ? Values[Value] : "";
			// Text that is not in Values sets the index to -1.
			set => Value = Values.IndexOf(value);
		}
	}

	/// <summary>Any number of choices out of Values; the value holds the chosen indices.</summary>
	[Serializable]
	public class MultiChoiceParam : Parameter<int[]>{
		public IList<string> Values{ get; set; } = new string[0];

		public MultiChoiceParam(string name) : this(name, new int[0]){
		}

		public MultiChoiceParam(string name, int[] value) : base(name){
			Value = value;
			// Default gets its own copy, so edits to the elements of Value leave it unchanged.
			Default = (int[]) value.Clone();
		}

		public override string StringValue{
			// Names of the chosen indices joined by ";"; an index outside Values throws here.
			get => string.Join(";", Value.Select(i => Values[i]));
			// Empty pieces are dropped and unknown names skipped, so with Values {a, b} the text
			// "a;;x;b" gives {0, 1}; "a;a" keeps the duplicate as {0, 0}.
			set => Value = value.Split(new[]{';'}, StringSplitOptions.RemoveEmptyEntries).Select(s => Values.IndexOf(s)).Where(i => i >= 0).ToArray();
		}

		public override void ResetValue(){
			// Copies Default, so a later edit to Value cannot change the default.
			Value = (int[]) Default.Clone();
		}

		public override object Clone(){
			// The memberwise copy would share the Value array, so the clone gets its own.
			MultiChoiceParam p = (MultiChoiceParam) base.Clone();
			p.Value = (int[]) Value.Clone();
			return p;
		}
	}

	[Serializable]
	public class FileParam : Parameter<string>, IDropTarget{
		public string Filter{ get; set; }
		public bool Save{ get; set; }

		public FileParam(string name, string value = "") : base(name){
			Value = Default = value;
		}

		public override string StringValue{
			get => Value;
			set => Value = value;
		}

		public void Drop(string file){
			// A dropped file replaces the current value.
			Value = file;
		}
	}

	[Serializable]
	public class MultiFileParam : Parameter<string[]>, IDropTarget{
		public string Filter{ get; set; }

		public MultiFileParam(string name) : this(name, new string[0]){
		}

		public MultiFileParam(string name, string[] value) : base(name){
			Value = value;
			Default = (string[]) value.Clone();
		}

		public override string StringValue{
			get => string.Join(";", Value);
			// Empty pieces are dropped, so an empty string gives an empty array.
			set => Value = value.Split(new[]{';'}, StringSplitOptions.RemoveEmptyEntries);
		}

		public void Drop(string file){
			// Appends the dropped file after the earlier ones in a new array.
			Value = Value.Concat(new[]{file}).ToArray();
		}

		public override object Clone(){
			MultiFileParam p = (MultiFileParam) base.Clone();
			p.Value = (string[]) Value.Clone();
			return p;
		}
	}

	/// <summary>A single choice whose chosen index selects one of SubParams.</summary>
	[Serializable]
	public class SingleChoiceWithSubParams : ParameterWithSubParams<int>{
		public IList<string> Values{ get; set; } = new string[0];
		public IList<Parameters> SubParams{ get; set; } = new Parameters[0];

		public SingleChoiceWithSubParams(string name, int value = 0) : base(name){
			Value = Default = value;
		}

		public override string StringValue{
			get => Value >= 0 && Value < Values.Count ? Values[Value] : "";
			set => Value = Values.IndexOf(value);
		}

		public override Parameters GetSubParameters(){
			// An index outside SubParams yields a new empty set, never null.
			return Value >= 0 && Value < SubParams.Count ? SubParams[Value] : new Parameters();
		}

		public override object Clone(){
			SingleChoiceWithSubParams p = (SingleChoiceWithSubParams) base.Clone();
			// Each sub-parameter set is cloned, so the copy's settings can change without touching
			// the original's.
			p.SubParams = SubParams.Select(s => (Parameters) s.Clone()).ToArray();
			return p;
		}
	}

	/// <summary>A check box whose state selects SubParamsTrue or SubParamsFalse.</summary>
	[Serializable]
	public class BoolWithSubParams : ParameterWithSubParams<bool>{
		public Parameters SubParamsTrue{ get; set; } = new Parameters();
		public Parameters SubParamsFalse{ get; set; } = new Parameters();

		public BoolWithSubParams(string name, bool value = false) : base(name){
			Value = Default = value;
		}

		public override string StringValue{
			get => Value.ToString();
			set => Value = bool.Parse(value);
		}

		public override Parameters GetSubParameters(){
			return Value ? SubParamsTrue : SubParamsFalse;
		}

		public override object Clone(){
			BoolWithSubParams p = (BoolWithSubParams) base.Clone();
			// Both sets are cloned, not only the active one, so toggling the copy's value still
			// finds independent settings.
			p.SubParamsTrue = (Parameters) SubParamsTrue.Clone();
			p.SubParamsFalse = (Parameters) SubParamsFalse.Clone();
			return p;
		}
	}
}

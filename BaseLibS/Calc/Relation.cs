using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace BaseLibS.Calc {
	/// <summary>
	/// A comparison of two arithmetic expressions over named variables, such as "x>0.5" or
	/// "2*x+1 &lt;= y". The comparisons are &lt;, &lt;=, &gt;, &gt;=, = (also ==) and != ; each side
	/// is a Function of the variables. Variables are evaluated by their index: variableNames first,
	/// then the further names.
	/// </summary>
	public class Relation {
		private static readonly Regex comparison = new Regex("<=|>=|==|!=|<|>|=");
		private readonly Function left;
		private readonly Function right;
		private readonly string op;

		private Relation(Function left, string op, Function right) {
			this.left = left;
			this.op = op;
			this.right = right;
		}

		/// <summary>
		/// Parses the text. On failure it returns null and says why in errString.
		/// </summary>
		public static Relation CreateFromString(string s, string[] variableNames, string[] furtherVariableNames,
			out string errString) {
			errString = null;
			Match m = comparison.Match(s ?? "");
			if (!m.Success) {
				errString = "A comparison (<, <=, >, >=, =, !=) is missing.";
				return null;
			}
			Function l = Function.CreateFromString(s.Substring(0, m.Index), variableNames, furtherVariableNames, ref errString);
			Function r = Function.CreateFromString(s.Substring(m.Index + m.Length), variableNames, furtherVariableNames,
				ref errString);
			return l == null || r == null ? null : new Relation(l, m.Value == "==" ? "=" : m.Value, r);
		}

		/// <summary>
		/// True when the relation holds for the values; a comparison involving NaN is false (and
		/// != true). A variable missing from the values counts as NaN.
		/// </summary>
		public bool NumEvaluateDouble(Dictionary<int, double> values) {
			double[] v = new double[left.VariableNames.Length];
			for (int i = 0; i < v.Length; i++) {
				v[i] = values.TryGetValue(i, out double x) ? x : double.NaN;
			}
			double a = left.Evaluate(v);
			double b = right.Evaluate(v);
			switch (op) {
				case "<": return a < b;
				case "<=": return a <= b;
				case ">": return a > b;
				case ">=": return a >= b;
				case "!=": return a != b;
				default: return a == b;
			}
		}
	}
}

using System;
using System.Collections.Generic;
using System.Globalization;

namespace BaseLibS.Calc {
	/// <summary>
	/// A comparison of two arithmetic expressions over named variables, such as "x>0.5" or
	/// "2*x+1 &lt;= y". The comparisons are &lt;, &lt;=, &gt;, &gt;=, = (also ==) and != ; the
	/// expressions take numbers, variables, + - * / ^, unary minus and parentheses. Variables are
	/// evaluated by their index: variableNames first, then the further names.
	/// </summary>
	public class Relation {
		private readonly Func<Dictionary<int, double>, double> left;
		private readonly Func<Dictionary<int, double>, double> right;
		private readonly string op;

		private Relation(Func<Dictionary<int, double>, double> left, string op, Func<Dictionary<int, double>, double> right) {
			this.left = left;
			this.op = op;
			this.right = right;
		}

		/// <summary>
		/// Parses the text. On failure it returns null and says why in errString.
		/// </summary>
		public static Relation CreateFromString(string s, string[] variableNames, string[] furtherVariableNames,
			out string errString) {
			List<string> names = new List<string>(variableNames);
			names.AddRange(furtherVariableNames);
			Parser p = new Parser(s ?? "", names);
			try {
				var l = p.Sum();
				string op = p.Comparison();
				var r = p.Sum();
				p.End();
				errString = null;
				return new Relation(l, op, r);
			} catch (FormatException e) {
				errString = e.Message;
				return null;
			}
		}

		/// <summary>
		/// True when the relation holds for the values; a comparison involving NaN is false (and
		/// != true). A variable missing from the values counts as NaN.
		/// </summary>
		public bool NumEvaluateDouble(Dictionary<int, double> values) {
			double a = left(values);
			double b = right(values);
			switch (op) {
				case "<": return a < b;
				case "<=": return a <= b;
				case ">": return a > b;
				case ">=": return a >= b;
				case "!=": return a != b;
				default: return a == b;
			}
		}

		private class Parser {
			private readonly string s;
			private readonly List<string> names;
			private int pos;

			public Parser(string s, List<string> names) {
				this.s = s;
				this.names = names;
			}

			public string Comparison() {
				SkipSpace();
				foreach (string op in new[] {"<=", ">=", "==", "!=", "<", ">", "="}) {
					if (string.CompareOrdinal(s, pos, op, 0, op.Length) == 0) {
						pos += op.Length;
						return op == "==" ? "=" : op;
					}
				}
				throw new FormatException("A comparison (<, <=, >, >=, =, !=) is missing at position " + (pos + 1) + ".");
			}

			public void End() {
				SkipSpace();
				if (pos < s.Length) {
					throw new FormatException("Unexpected '" + s[pos] + "' at position " + (pos + 1) + ".");
				}
			}

			public Func<Dictionary<int, double>, double> Sum() {
				var result = Product();
				while (true) {
					SkipSpace();
					if (pos < s.Length && (s[pos] == '+' || s[pos] == '-')) {
						bool plus = s[pos++] == '+';
						var a = result;
						var b = Product();
						result = plus ? (Func<Dictionary<int, double>, double>) (v => a(v) + b(v)) : v => a(v) - b(v);
					} else {
						return result;
					}
				}
			}

			private Func<Dictionary<int, double>, double> Product() {
				var result = Power();
				while (true) {
					SkipSpace();
					if (pos < s.Length && (s[pos] == '*' || s[pos] == '/')) {
						bool times = s[pos++] == '*';
						var a = result;
						var b = Power();
						result = times ? (Func<Dictionary<int, double>, double>) (v => a(v) * b(v)) : v => a(v) / b(v);
					} else {
						return result;
					}
				}
			}

			private Func<Dictionary<int, double>, double> Power() {
				var a = Unary();
				SkipSpace();
				if (pos < s.Length && s[pos] == '^') {
					pos++;
					var b = Power();
					return v => Math.Pow(a(v), b(v));
				}
				return a;
			}

			private Func<Dictionary<int, double>, double> Unary() {
				SkipSpace();
				if (pos < s.Length && s[pos] == '-') {
					pos++;
					var a = Unary();
					return v => -a(v);
				}
				return Atom();
			}

			private Func<Dictionary<int, double>, double> Atom() {
				SkipSpace();
				if (pos >= s.Length) {
					throw new FormatException("The expression ends early.");
				}
				char c = s[pos];
				if (c == '(') {
					pos++;
					var a = Sum();
					SkipSpace();
					if (pos >= s.Length || s[pos] != ')') {
						throw new FormatException("A ')' is missing at position " + (pos + 1) + ".");
					}
					pos++;
					return a;
				}
				int start = pos;
				if (char.IsDigit(c) || c == '.') {
					while (pos < s.Length && (char.IsDigit(s[pos]) || s[pos] == '.')) {
						pos++;
					}
					if (pos < s.Length && (s[pos] == 'e' || s[pos] == 'E')) {
						pos++;
						if (pos < s.Length && (s[pos] == '+' || s[pos] == '-')) {
							pos++;
						}
						while (pos < s.Length && char.IsDigit(s[pos])) {
							pos++;
						}
					}
					string num = s.Substring(start, pos - start);
					if (!double.TryParse(num, NumberStyles.Float, CultureInfo.InvariantCulture, out double d)) {
						throw new FormatException("'" + num + "' is no number.");
					}
					return v => d;
				}
				if (char.IsLetter(c) || c == '_') {
					while (pos < s.Length && (char.IsLetterOrDigit(s[pos]) || s[pos] == '_')) {
						pos++;
					}
					string name = s.Substring(start, pos - start);
					int ind = names.IndexOf(name);
					if (ind < 0) {
						throw new FormatException("Unknown variable '" + name + "'.");
					}
					return v => v.TryGetValue(ind, out double x) ? x : double.NaN;
				}
				throw new FormatException("Unexpected '" + c + "' at position " + (pos + 1) + ".");
			}

			private void SkipSpace() {
				while (pos < s.Length && char.IsWhiteSpace(s[pos])) {
					pos++;
				}
			}
		}
	}
}

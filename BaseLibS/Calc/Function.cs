/*
 * Compiles a text formula once, by recursive descent, into nested delegates, so later evaluations
 * only call those delegates. A Parser moves a single cursor through the text. Precedence runs from
 * ParseSum (+ and -) through ParseProduct (* and /) and ParseUnary (signs and ^) down to
 * ParsePrimary. Every syntax problem is raised as a FormatException, which CreateFromString turns
 * into the error text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace BaseLibS.Calc {
	/// <summary>
	/// A real function of named variables, read from a text formula such as "0.75 * n" or
	/// "floor((n + p + 1) / 2)". Known are numbers, + - * / ^, parentheses, the constants pi and
	/// e, and the functions sqrt, exp, log (natural), log10, abs, floor, ceiling, round, min, max.
	/// </summary>
	public partial class Function {
		private readonly Func<double[], double> eval;
		public string Formula { get; }
		public string[] VariableNames { get; }

		private Function(string formula, string[] variableNames, Func<double[], double> eval) {
			Formula = formula;
			VariableNames = variableNames;
			this.eval = eval;
		}

		/// <summary>
		/// The value of the function at the given values, one for each name in the order of the
		/// variables and then the parameters given at creation.
		/// </summary>
		public double Evaluate(params double[] values) {
			// values needs at least one entry per name in VariableNames, because each variable
			// reads its slot by index; any extra entries are ignored.
			return eval(values);
		}

		/// <summary>
		/// Reads the formula; the names it may use are the variables followed by the parameters.
		/// On a syntax error or an unknown name, error is set and null is returned.
		/// </summary>
		public static Function CreateFromString(string formula, string[] variables, string[] parameters, ref string error) {
			// Variables come first, so parameter indices start after them. A name that appears
			// twice resolves to its first position, because lookup uses IndexOf.
			var names = new List<string>(variables);
			names.AddRange(parameters);
			try {
				var parser = new Parser(formula, names);
				Func<double[], double> f = parser.ParseAll();
				return new Function(formula, names.ToArray(), f);
			} catch (FormatException e) {
				// error is written only on failure; on success it keeps whatever the caller passed
				// in.
				error = e.Message;
				return null;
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

			public Func<double[], double> ParseAll() {
				Func<double[], double> f = ParseSum();
				SkipSpace();
				// Text that no rule could use is an error: "2 3" parses 2, stops at the 3 and
				// reports position 3.
				if (pos < s.Length) {
					throw new FormatException("Unexpected '" + s[pos] + "' at position " + (pos + 1) + ".");
				}
				return f;
			}

			private void SkipSpace() {
				while (pos < s.Length && char.IsWhiteSpace(s[pos])) {
					pos++;
				}
			}

			private bool Accept(char c) {
				SkipSpace();
				if (pos < s.Length && s[pos] == c) {
					pos++;
					return true;
				}
				return false;
			}

			private Func<double[], double> ParseSum() {
				Func<double[], double> left = ParseProduct();
				while (true) {
					if (Accept('+')) {
						// The locals capture fixed delegates rather than the variable left, which
						// the loop reassigns. This keeps the chain left-associative, so 8 - 3 - 2
						// gives (8 - 3) - 2 = 3.
						Func<double[], double> a = left, b = ParseProduct();
						left = v => a(v) + b(v);
					} else if (Accept('-')) {
						Func<double[], double> a = left, b = ParseProduct();
						left = v => a(v) - b(v);
					} else {
						return left;
					}
				}
			}

			private Func<double[], double> ParseProduct() {
				Func<double[], double> left = ParseUnary();
				while (true) {
					if (Accept('*')) {
						Func<double[], double> a = left, b = ParseUnary();
						left = v => a(v) * b(v);
					} else if (Accept('/')) {
						Func<double[], double> a = left, b = ParseUnary();
						left = v => a(v) / b(v);
					} else {
						return left;
					}
				}
			}

			private Func<double[], double> ParseUnary() {
				// A sign binds looser than ^, because its operand comes from ParseUnary, which
				// takes the power: -2^2 gives -(2^2) = -4.
				if (Accept('-')) {
					Func<double[], double> a = ParseUnary();
					return v => -a(v);
				}
				if (Accept('+')) {
					return ParseUnary();
				}
				Func<double[], double> b = ParsePrimary();
				if (Accept('^')) {
					// The exponent is parsed by ParseUnary, so powers chain to the right: 2^3^2 is
					// 2^(3^2) = 512, and 2^-1 is allowed.
					Func<double[], double> e = ParseUnary();
					return v => Math.Pow(b(v), e(v));
				}
				return b;
			}

			private Func<double[], double> ParsePrimary() {
				SkipSpace();
				if (pos >= s.Length) {
					throw new FormatException("The formula ends too early.");
				}
				if (Accept('(')) {
					Func<double[], double> inner = ParseSum();
					if (!Accept(')')) {
						throw new FormatException("Missing ')'.");
					}
					return inner;
				}
				char c = s[pos];
				// The scanner accepts any run of digits and dots without checking the dots, so
				// "1.2.3" reaches TryParse and is reported as not a number.
				if (char.IsDigit(c) || c == '.') {
					int start = pos;
					while (pos < s.Length && (char.IsDigit(s[pos]) || s[pos] == '.')) {
						pos++;
					}
					// The e counts as an exponent only when digits follow, after an optional sign.
					// "1e-3" reads as 0.001, while in "2e" the number ends at 2 and the e is left
					// over.
					if (pos < s.Length && (s[pos] == 'e' || s[pos] == 'E')) {
						int p = pos + 1;
						if (p < s.Length && (s[p] == '+' || s[p] == '-')) {
							p++;
						}
						if (p < s.Length && char.IsDigit(s[p])) {
							pos = p;
							while (pos < s.Length && char.IsDigit(s[pos])) {
								pos++;
							}
						}
					}
					string num = s.Substring(start, pos - start);
					if (!double.TryParse(num, NumberStyles.Float, CultureInfo.InvariantCulture, out double d)) {
						throw new FormatException("'" + num + "' is not a number.");
					}
					return v => d;
				}
				if (char.IsLetter(c) || c == '_') {
					int start = pos;
					while (pos < s.Length && (char.IsLetterOrDigit(s[pos]) || s[pos] == '_')) {
						pos++;
					}
					string name = s.Substring(start, pos - start);
					if (Accept('(')) {
						var args = new List<Func<double[], double>> {ParseSum()};
						while (Accept(',')) {
							args.Add(ParseSum());
						}
						if (!Accept(')')) {
							throw new FormatException("Missing ')' after the arguments of " + name + ".");
						}
						return MakeCall(name, args);
					}
					// Variable names match case-sensitively and are checked before the constants,
					// so a variable named e or pi hides the constant; the constants themselves
					// match in any case.
					int index = names.IndexOf(name);
					if (index >= 0) {
						return v => v[index];
					}
					switch (name.ToLowerInvariant()) {
						case "pi": return v => Math.PI;
						case "e": return v => Math.E;
					}
					throw new FormatException("Unknown name '" + name + "'.");
				}
				throw new FormatException("Unexpected '" + c + "' at position " + (pos + 1) + ".");
			}

			/// <summary>
			/// A function is chosen by its name and its argument count together, ignoring case, so
			/// min with one argument or sqrt with two is reported as unknown.
			/// </summary>
			private static Func<double[], double> MakeCall(string name, List<Func<double[], double>> args) {
				Func<double[], double> a = args[0];
				if (args.Count == 1) {
					switch (name.ToLowerInvariant()) {
						case "sqrt": return v => Math.Sqrt(a(v));
						case "exp": return v => Math.Exp(a(v));
						case "log": return v => Math.Log(a(v));
						case "log10": return v => Math.Log10(a(v));
						case "abs": return v => Math.Abs(a(v));
						case "floor": return v => Math.Floor(a(v));
						case "ceiling": return v => Math.Ceiling(a(v));
						case "round": return v => Math.Round(a(v));
					}
				}
				if (args.Count == 2) {
					Func<double[], double> b = args[1];
					switch (name.ToLowerInvariant()) {
						case "min": return v => Math.Min(a(v), b(v));
						case "max": return v => Math.Max(a(v), b(v));
					}
				}
				throw new FormatException("Unknown function " + name + " with " + args.Count + " argument(s).");
			}
		}
	}
}

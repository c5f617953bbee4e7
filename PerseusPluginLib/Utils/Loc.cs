namespace PerseusPluginLib.Utils{
	/// <summary>The texts plug-in windows show.</summary>
	public static partial class Loc{
		public static string PleaseSelectSomeRows => "Please select some rows.";
	}
}

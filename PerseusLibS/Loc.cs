/*
 * Holds the fixed English texts of the main window's menus and confirmation questions as static
 * properties, so callers read each text by property name instead of repeating the literal.
 */
namespace PerseusLibS{
	/// <summary>The texts of the main window's menus and questions.</summary>
	public static class Loc{
		/// <summary>
		/// Each property is an expression-bodied getter returning a string literal, so every read
		/// yields the same text and nothing here changes at run time.
		/// </summary>
		public static string Perseus => "Perseus";
		public static string Version => "Version";
		public static string File => "File";
		public static string Tools => "Tools";
		public static string Window => "Window";
		public static string Help => "Help";
		public static string RenameSession => "Rename session";
		public static string FullScreen => "Full screen";
		public static string Save => "Save";
		public static string SaveAs => "Save as...";
		public static string SaveAsImage => "Save as image...";
		public static string Open => "Open...";
		public static string NewWindow => "New window";
		public static string Exit => "Exit";
		public static string PleaseConfirm => "Please confirm";
		public static string DoYouReallyWantToExitPerseus => "Do you want to save the session before exiting?";
		public static string DoYouReallyWantToDiscardPerseusSessionLoadSession =>
			"Do you want to save the open session before the other one is loaded?";
	}
}

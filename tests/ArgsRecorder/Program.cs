using System;
using System.IO;
using System.Linq;

// Stands in for bin/PerseusGui2.exe in the launcher's test: writes the XIM variable and the
// arguments it got, one a line, to the file that ARGS_RECORD names.
static class Program{
	static void Main(string[] args){
		File.WriteAllLines(Environment.GetEnvironmentVariable("ARGS_RECORD"),
			new[]{Environment.GetEnvironmentVariable("MONO_WINFORMS_XIM_STYLE") ?? ""}.Concat(args));
	}
}

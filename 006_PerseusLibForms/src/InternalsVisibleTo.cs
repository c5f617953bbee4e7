using System.Runtime.CompilerServices;

// The generic matrix upload shows the paste control with the header of the chosen file
// (PerseusPasteMatrixControl.UpdateFile).
[assembly: InternalsVisibleTo("PerseusPluginLib")]
[assembly: InternalsVisibleTo("Tests")]

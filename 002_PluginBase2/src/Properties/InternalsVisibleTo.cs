using System.Runtime.CompilerServices;

// The tests read the components of a PcaResult and call the enrichment test of the analysis.
[assembly: InternalsVisibleTo("Tests")]

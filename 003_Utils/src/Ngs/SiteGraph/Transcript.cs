using BaseLibS.Mol;
using BaseLibS.Num;
using BaseLibS.Param;
using ProteomicsLib;
using ProteomicsLib.Annotation;
using ProteomicsLib.Chemical;
using ProteomicsLib.IO.Ngs;
using Entry = ProteomicsLib.IO.Ngs.Entry;

namespace Utils.Ngs.SiteGraph
{
    /// <summary>
    /// Holds no state here. Its only constructor takes no arguments.
    /// </summary>
    public class Transcript
    {
        public Transcript()
        {
        }
	}
}

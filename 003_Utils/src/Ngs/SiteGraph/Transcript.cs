/*
 * Declares an empty Transcript class with a parameterless constructor.
 */
using BaseLibS.Num;
using BaseLibS.Param;

namespace Utils.Ngs.SiteGraph
{
    public class Transcript
    {
        public Transcript()
        {
        }
	}
}

/*
 * Declares the view contract for the punchcard chart. It mirrors the profile view, with painting,
 * clicks, invalidation and a column count, and adds a second visible column range. A delegate
 * looks up symbol and line properties by an integer index.
 */
using PerseusApi.Generic;
using PerseusApi.Matrix;
using BaseLibS.Param;
using PerseusApi.Document;
using BaseLibS.Graph;
using PluginBase.PunchcardChart;
using BaseLibS.Util;
using PerseusApi.Utils;

namespace PluginBase.PunchcardChart {
    public interface IMainView {
        void PaintMainView(BaseLibS.Drawing.IGraphics graphics, int i, int i1, int width, int height);
        void OnMouseClickMainView(BaseLibS.Drawing.BasicMouseEventArgs basicMouseEventArgs);
        void PaintColumnView(BaseLibS.Drawing.IGraphics graphics, int i, int width);
        int StartCol { get; set; }
        int EndColExclusive { get; set; }
        /// <summary>
        /// A second start and exclusive-end pair, kept separate from StartCol and EndColExclusive.
        /// </summary>
        int StartColGene { get; set; }
        int EndColExclusiveGene { get; set; }
        int ColumnCount { get; }
        void InvalidateBackgroundImages();
        void Invalidate();
        void Invalidate(bool b);
    }
    public delegate BaseLibS.Symbol.SymbolLineProperties GetSymbolLineProperties(int index);
}

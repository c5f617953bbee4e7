/*
 * Declares what a profile view must offer its host. That covers painting the main and column
 * views, handling mouse clicks, a visible column range with start and exclusive end, the column
 * count, and several ways to invalidate. A delegate looks up symbol and line properties by index.
 */
using PerseusApi.Generic;
using PerseusApi.Matrix;
using BaseLibS.Param;
using PerseusApi.Document;
using BaseLibS.Graph;
using PluginBase.Profile;
using PerseusApi.Utils;

namespace PluginBase.Profile {
    public interface IMainView {
        void PaintMainView(BaseLibS.Drawing.IGraphics graphics, int i, int i1, int width, int height);
        void OnMouseClickMainView(BaseLibS.Drawing.BasicMouseEventArgs basicMouseEventArgs);
        void PaintColumnView(BaseLibS.Drawing.IGraphics graphics, int i, int width);
        int StartCol { get; set; }
        /// <summary>
        /// The name marks this end as exclusive; the interface itself does not require StartCol to
        /// be at most this value.
        /// </summary>
        int EndColExclusive { get; set; }
        int ColumnCount { get; }
        void InvalidateBackgroundImages();
        void Invalidate();
        void Invalidate(bool b);
    }

    public delegate BaseLibS.Symbol.SymbolLineProperties GetSymbolLineProperties(int index);
}

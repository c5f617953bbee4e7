/*
 * Maps points from a panel's data coordinates to pixels. It chains the figure's per-panel
 * transform with a flip into a Width by Height area and then an extra screen matrix.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using PerseusApi.Matrix;

namespace PluginMultiVolcano{
  public class Screen{
    private Matrix _screenTransform;

    public int Width { get; set; }
    public int Height { get; set; }

    public Screen(int width, int height) : this(width, height, new Figure(1, 1)){}
    
    public Screen(int width, int height, Figure figure){
      Width = width;
      Height = height;
      Figure = figure;
      _screenTransform = new Matrix();
    }

    public Figure Figure{get; set;}

    /// <summary>
    /// The screen matrix is cloned, so it stays untouched. The y axis is flipped: figure point
    /// (0,0) lands at pixel (0, Height) and (1,1) at (Width, 0) before the screen matrix applies.
    /// </summary>
    public Matrix FigureTransform{
      get{
        var t = _screenTransform.Clone();
        t.Translate(0,Height);
        t.Scale(Width,-Height);
        return t;
      }
    }

    public Matrix Transform(int row,int col){
      Matrix axesTransform = Figure.Transform(row,col);
      Matrix fTrafo = FigureTransform;
      fTrafo.Multiply(axesTransform);
      return fTrafo;
    }
    
    public void TransformPoints(PointF[] points,int row, int col){
      Transform(row,col).TransformPoints(points);
    }
    
    public void TransformPoint(ref PointF point, int row, int col){
      var points = new[] {point};
      Transform(row,col).TransformPoints(points);
      point = points[0];
    }

    /// <summary>
    /// Stores the given matrix itself. FigureTransform clones it on each use.
    /// </summary>
    public void SetTransform(Matrix transform){
      _screenTransform = transform;
    }
  }
}

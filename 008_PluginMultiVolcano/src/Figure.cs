/*
 * Lays out a grid of Axes panels inside a unit-square figure and combines each panel's data
 * transform with the placement of its cell.
 */
using System.Drawing.Drawing2D;

namespace PluginMultiVolcano{
  public class Figure{
    public Figure(int rows, int cols){
      Axes = new Axes[rows,cols];
      for (int row = 0; row < rows; row++){
        for (int col = 0; col < cols; col++){
          Axes[row,col] = new Axes();
        }
      }
    }
    
    public int Rows => Axes.GetLength(0);
    public int Cols => Axes.GetLength(1);


    public (float,float) Padding {
      set{
        for (int row = 0; row < Rows; row++){
          for (int col = 0; col < Cols; col++){
            Axes[row, col].Padding = (value.Item1, value.Item2);
          }
        }
      }
    }
    public Axes[,] Axes{get;}

    /// <summary>
    /// A point is shifted by the cell index and then divided by the grid size. Rows count from the
    /// top, so with 2 rows, row 0 fills y from 0.5 to 1.
    /// </summary>
    public Matrix AxesTransform(int row,int col){
      var axesTransform = new Matrix();
      axesTransform.Scale(1f/Cols,1f/Rows);
      axesTransform.Translate(col,Rows-row-1);
      return axesTransform;
    }
    
    /// <summary>
    /// The data transform is prepended, so a point goes into the panel square first and then into
    /// its cell.
    /// </summary>
    public Matrix Transform(int row,int col){
      Matrix dataTrafo = Axes[row, col].DataTransform;
      Matrix axesTrafo = AxesTransform(row, col);
      axesTrafo.Multiply(dataTrafo);
      return axesTrafo;
    }

    public void TransformPoints(System.Drawing.PointF[] points, int row, int col){
      Transform(row,col).TransformPoints(points);
    }
  }
}

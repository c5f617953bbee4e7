/*
 * Holds one plot panel's data limits and derives from them integer ticks, their labels, and a
 * matrix that maps data coordinates into the panel's padded unit square. Setting Xlim or Ylim also
 * updates the matching tick locator, so the ticks follow the limits.
 */
using System;
using System.Drawing.Drawing2D;
using BaseLibS.Num;
using BaseLibS.Num.Matrix;
using System.Linq;
namespace PluginMultiVolcano{
  public class Limits{
    public float Low{get;set;}
    public float High{get;set;}
    public float Range => High - Low;

    /// <summary>
    /// Low and High are the smallest and largest entries of the data, narrowed to float.
    /// </summary>
    public Limits(double[] data){
      ArrayUtils.MinMax(data, out var low, out var high);
      Low = (float) low;
      High = (float) high;
    }

    public Limits(float low, float high){
      Low = low;
      High = high;
    }

    public Limits((float low,float high)limits){
      (Low,High) = limits;
    }

    public Limits(double low,double high):this((float)low,(float)high){}

    public void Deconstruct(out float low, out float high){
      low = Low;
      high = High;
    }
  }
  
  public class Axes{
    private Limits _xlim;
    private Limits _ylim;
    private readonly AutomaticTickLocator _xTickLocator;
    private readonly AutomaticTickLocator _yTickLocator;
    
    public Limits Xlim{
      get=>_xlim;
      // Only assigning a new Limits refreshes the locator. Changing Low or High on the current
      // instance leaves the ticks on the old span.
      set{
        _xlim = value;
        _xTickLocator.Min = _xlim.Low;
        _xTickLocator.Max = _xlim.High;
      }
    }

    public Limits Ylim{
      get=>_ylim;
      set{
        _ylim = value;
        _yTickLocator.Min = _ylim.Low;
        _yTickLocator.Max = _ylim.High;
      }
    }

    public double[] XTicks=>_xTickLocator.Ticks;
    /// <summary>
    /// The ticks are whole numbers, so casting them to int loses nothing in the labels.
    /// </summary>
    public string[] XTickLabels => _xTickLocator.Ticks.Select(d=>((int)d).ToString()).ToArray();
    public double[] YTicks => _yTickLocator.Ticks;
    public string[] YTickLabels => _yTickLocator.Ticks.Select(d => ((int) d).ToString()).ToArray();
    public (double,double) Padding{get;set;}

    /// <summary>
    /// The default panel spans 0 to 1 on both axes. It is padded by about 0.15 of the width and
    /// 0.10 of the height on each side.
    /// </summary>
    public Axes():this(new Limits(0,1f),new Limits(0,1f),
      (0.15000000596046448,0.10000000149011612)){}

    public Axes(Limits xlim,Limits ylim,(double,double) padding){
      _xlim = xlim;
      _xTickLocator = new AutomaticTickLocator(xlim.Low,xlim.High);
      _ylim = ylim;
      _yTickLocator = new AutomaticTickLocator(ylim.Low,ylim.High);
      Padding = padding;
    }
    
    /// <summary>
    /// GDI+ prepends each operation. A point is first shifted by -Low and divided by Range, then
    /// scaled by 1 - 2·pad and shifted by pad. With x from 0 to 10 and a pad of 0.15, x = 10
    /// becomes 1 and then 0.85.
    /// </summary>
    public Matrix DataTransform{
      get{
        var dataTransform = new Matrix();
        dataTransform.Translate((float)Padding.Item1,(float)Padding.Item2);
        dataTransform.Scale((float)(1-2*Padding.Item1),(float)(1-2*Padding.Item2));
        
        
        var normalization = new Matrix();
        normalization.Scale(1/Xlim.Range,1/Ylim.Range);
        normalization.Translate(-Xlim.Low,-Ylim.Low);
        dataTransform.Multiply(normalization);
        
        return dataTransform;
      }
    }

    public void TransformPoints(System.Drawing.PointF[] points){
      DataTransform.TransformPoints(points);
    }
    
  }
}

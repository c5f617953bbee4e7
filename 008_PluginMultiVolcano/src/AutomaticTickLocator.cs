/*
 * Picks integer tick positions for an axis span. The step grows by one until at most five ticks
 * fit between the inward-rounded Min and Max, and a negative start may move up by |start| mod
 * step.
 */
using System;
using System.Linq;
namespace PluginMultiVolcano{
  public class AutomaticTickLocator{

    public AutomaticTickLocator(double min, double max){
      Min = min;
      Max = max;
    }
    
    public double Min {get; set;}
    public double Max {get; set;}

    public  double[] Ticks{
      get{
        int minInt = (int)Math.Ceiling(Min);
        int maxInt = (int)Math.Floor(Max);
        int range = maxInt - minInt;

        double step = 1; 
        int nTicks = (int)(range / step) + 1;

        // With Min -3.5 and Max 7.2 the range is 10, and steps 1, 2 and 3 give 11, 6 and 4 ticks,
        // so the ticks are -3, 0, 3 and 6.
        while (nTicks > 5){
          step += 1;
          nTicks = (int)(range / step) + 1;
        }

        if (minInt < 0){
          Math.DivRem(range, (int)step, out int minOk);
          Math.DivRem(Math.Abs(minInt), (int)step, out int minYup);
          if (minYup > 0 && minOk > minYup)
            minInt += minYup;
        }

        var ticks = Enumerable.Range(0, nTicks).Select(i => minInt + i * step);
        return ticks.ToArray();
      }
    }
  }
}

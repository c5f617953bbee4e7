using System;

namespace PluginMultiVolcano{
  /// <summary>
  /// A request to export the selected rows: either only those rows (ReduceRows) or all rows with
  /// a column marking the selected ones.
  /// </summary>
  public class ExportEvent:EventArgs{
    public int[] Rows{get;}
    public bool ReduceRows{get;}

    public ExportEvent(int[] rows, bool reduceRows){
      Rows = rows;
      ReduceRows = reduceRows;
    }
  }
}

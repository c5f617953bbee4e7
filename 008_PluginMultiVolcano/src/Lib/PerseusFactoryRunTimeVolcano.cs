using System.Collections.Generic;
using PerseusApi.Generic;
using PerseusApi.Matrix;
using PerseusApi.Network;
using PerseusLibS;
using PerseusLibS.Data.Network;

namespace PluginMultiVolcano{
  /// <summary>
  /// Creates the program's data classes at run time, through the program's own data factory.
  /// </summary>
  public static class PerseusFactoryRunTimeVolcano{
    /// <summary>
    /// New network data, named so that its node in the workflow has a name.
    /// </summary>
    public static INetworkData CreateNetworkData(){
      var data = (INetworkData) PerseusConstants.Create(DataType.Network);
      data.Name = "Hawaii network";
      return data;
    }

    /// <summary>
    /// A table of annotation columns only (a matrix without main columns), as node and edge tables.
    /// </summary>
    public static IDataWithAnnotationColumns CreateDataWithAnnotationColumns(){
      return (IDataWithAnnotationColumns) PerseusConstants.Create(DataType.Matrix);
    }

    /// <summary>
    /// The network of the graph with its node and edge tables, named name and described as coming
    /// from the matrix.
    /// </summary>
    public static INetworkInfo CreateNetworkInfo(this IMatrixData mdata, IGraph graph, IDataWithAnnotationColumns nodeTable,
      Dictionary<INode, int> nodeIndex, IDataWithAnnotationColumns edgeTable, Dictionary<IEdge, int> edgeIndex, string name){
      nodeTable.Name = name + " nodes";
      edgeTable.Name = name + " edges";
      return new NetworkInfo(name, "Network of " + name + " from " + mdata.Name, graph, nodeTable, nodeIndex, edgeTable, edgeIndex);
    }
  }
}

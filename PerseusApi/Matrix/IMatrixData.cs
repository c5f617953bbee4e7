using BaseLibS.Num.Matrix;
using PerseusApi.Generic;

namespace PerseusApi.Matrix{
	/// <summary>
	/// A matrix: main (expression) values with optional quality and imputed flags, annotation
	/// columns of four kinds, and annotation rows.
	/// </summary>
	public interface IMatrixData : IDataWithAnnotationColumns, IDataWithAnnotationRows{
		MatrixIndexer Values{ get; set; }
		MatrixIndexer Quality{ get; set; }
		BoolMatrixIndexer IsImputed{ get; set; }
		bool HasQuality{ get; }
		string QualityName{ get; set; }
		bool QualityBiggerIsBetter{ get; set; }
		void ExtractColumns(int[] indices);
	}
}

using System;
using System.IO;
using PerseusLibS.Data.Matrix;

namespace PerseusLibS.Workflow{
	public partial class PerseusWorkflowModel{
		/// <summary>
		/// Reads the pasted text (tab or comma separated, guessed from its header) into a new matrix
		/// with the column types chosen in param, and adds it to the model.
		/// </summary>
		public MatrixData Paste(Action<string> status, Action<int> progress, PerseusPasteMatrixParam param, string text){
			MatrixData data = new MatrixData{Name = "Paste", Origin = "Paste"};
			char separator = PerseusConstants.GuessCsv(text) ? ',' : '\t';
			using (StreamReader reader = new StreamReader(PerseusConstants.ToStream(text))){
				param.LoadMatrixData(data, reader, separator, status);
			}
			progress?.Invoke(100);
			status?.Invoke("Pasted " + data.RowCount + " rows");
			AddData(data);
			return data;
		}
	}
}

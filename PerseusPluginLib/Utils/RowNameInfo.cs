using System;
using BaseLibS.Util;
using PerseusApi.Matrix;

namespace PerseusPluginLib.Utils{
	/// <summary>
	/// The names of a matrix's rows, taken from one of its name columns: the string columns
	/// followed by the category columns. NameColumnIndex counts in that order.
	/// </summary>
	[Serializable]
	public class RowNameInfo{
		private readonly IMatrixData mdata;

		public RowNameInfo(IMatrixData mdata){
			this.mdata = mdata;
		}

		public int NameColumnIndex{ get; set; }

		/// <summary>
		/// One name per row; the entries of a category cell are joined with ';'. A matrix without
		/// such a column gives empty names.
		/// </summary>
		public string[] GetRowNames(){
			string[] names = new string[mdata.RowCount];
			bool none = NameColumnIndex >= mdata.StringColumnCount + mdata.CategoryColumnCount;
			for (int i = 0; i < names.Length; i++){
				names[i] = none ? "" : NameColumnIndex < mdata.StringColumnCount
					? mdata.StringColumns[NameColumnIndex][i]
					: StringUtils.Concat(";", mdata.GetCategoryColumnEntryAt(NameColumnIndex - mdata.StringColumnCount, i));
			}
			return names;
		}
	}
}

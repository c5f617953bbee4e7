using System;

namespace PerseusApi.Generic{
	public static class DataWithAnnotationColumnsExtensions{
		/// <summary>The text column of that name; the first one when several share it.</summary>
		public static string[] GetStringColumn(this IDataWithAnnotationColumns data, string name){
			int index = data.StringColumnNames.IndexOf(name);
			if (index < 0){
				throw new ArgumentException("There is no text column named " + name + ".");
			}
			return data.StringColumns[index];
		}
	}
}

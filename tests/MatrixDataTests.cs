/*
 * Checks that one tab-separated table with a type row loads into the same MatrixData whether it
 * comes through the generic upload from a file, through paste as comma text, or through
 * LoadMatrixData with a row filter. It also checks that Clone and ExtractRows keep values and
 * annotations apart and aligned. The upload and paste tests share AssertTable, so a change in
 * where one column type lands shows up in both.
 */
using System.IO;
using System.Linq;
using BaseLibS.Param;
using PerseusApi.Document;
using PerseusApi.Generic;
using PerseusApi.Utils;
using PerseusLibS;
using PerseusLibS.Data.Matrix;
using PerseusLibS.Workflow;
using Xunit;

namespace Tests{
	public class MatrixDataTests{
		/// <summary>
		/// The second line gives each column's type. AssertTable shows E columns landing in the
		/// main matrix, N in the numeric columns and T in the string columns, and p1's empty B cell
		/// becoming NaN.
		/// </summary>
		private const string table = "Name\tDesc\tA\tB\tC\n#!{Type}T\tT\tE\tE\tN\np1\tx\t1.5\t\t3\np2\ty\t2\t4\t5\n";

		/// <summary>
		/// Failures are not thrown here; callers read them from info.ErrString, as the missing-file
		/// test does.
		/// </summary>
		private static MatrixData Upload(string file, out ProcessInfo info){
			IUpload upload = PerseusConstants.CreateUpload("Generic matrix upload", DataType.matrix);
			string err = null;
			Parameters param = upload.GetParameters(ref err);
			param.GetDropTargets()[0].Drop(file);
			MatrixData mdata = new MatrixData();
			IData[] suppl = null;
			IDocumentData[] docs = null;
			info = new ProcessInfo(new Settings(), null, null, 1);
			mdata.Upload(upload, param, ref suppl, ref docs, info);
			return mdata;
		}

		private static void AssertTable(MatrixData m){
			Assert.Equal(new[]{"A", "B"}, m.ColumnNames);
			Assert.Equal(new[]{1.5, double.NaN, 2, 4}, new[]{m.Values[0, 0], m.Values[0, 1], m.Values[1, 0], m.Values[1, 1]});
			Assert.Equal(new[]{"C"}, m.NumericColumnNames);
			Assert.Equal(new[]{3.0, 5}, m.NumericColumns[0]);
			Assert.Equal(new[]{"Name", "Desc"}, m.StringColumnNames);
			Assert.Equal(new[]{"x", "y"}, m.StringColumns[1]);
		}

		[Fact]
		public void GenericUploadLoadsTheColumnsOfTheTypeRow(){
			string file = Path.Combine(Path.GetTempPath(), "matrixDataTest.txt");
			File.WriteAllText(file, table);
			MatrixData m = Upload(file, out ProcessInfo info);
			Assert.Null(info.ErrString);
			AssertTable(m);
			Assert.Equal("matrixDataTest", m.Name);
			Assert.Equal(file, m.Origin);
		}

		[Fact]
		public void GenericUploadOfAMissingFileGivesAnError(){
			Upload(Path.Combine(Path.GetTempPath(), "noSuchMatrix.txt"), out ProcessInfo info);
			Assert.Contains("noSuchMatrix.txt", info.ErrString);
		}

		[Fact]
		public void PasteParsesTheSameTextIntoTheSameMatrix(){
			// After the header, Value lists column indices per kind: 2;3 give the main columns A
			// and B, 4 gives the numeric C, and 0;1 give the string columns, matching AssertTable.
			PerseusPasteMatrixParam param = new PerseusPasteMatrixParam("Load"){
				Value = new[]{"Name;Desc;A;B;C", "2;3", "4", "", "0;1", ""}
			};
			// Tabs become commas, so this passes only if the paste path splits on commas.
			MatrixData m = new PerseusWorkflowModel().Paste(null, null, param, table.Replace('\t', ','));
			AssertTable(m);
			Assert.Equal("Paste", m.Origin);
		}

		[Fact]
		public void MainFilterDropsRowsWithTooFewValidValues(){
			Parameter[] filter = PerseusUtils.GetNumFilterParams(new[]{"A", "B"});
			((SingleChoiceWithSubParams) filter[0]).Value = 1;
			MatrixData m = new MatrixData();
			// Only A and B go in as main columns and Name as the one string column. p1 has NaN in
			// B, so the filter drops it and only p2 is left.
			PerseusUtils.LoadMatrixData(m, new StringReader(table), '\t', new[]{2, 3}, new int[0], new int[0], new[]{0},
				new int[0], new[]{new[]{new Parameters(filter)}}, null);
			Assert.Equal(new[]{"p2"}, m.StringColumns[0]);
		}

		[Fact]
		public void ValidFilesAndCsvGuess(){
			// Extensions count regardless of case; a name that is only 'txt', with no dot, is
			// dropped, as is xlsx.
			Assert.Equal(new[]{"a.TXT", "b.tsv", "c.Csv", "d.sps"},
				PerseusConstants.GetValidFiles(new[]{"a.TXT", "b.tsv", "c.Csv", "d.sps", "e.xlsx", "txt"}));
			// A comma header without tabs reads as CSV even after a '#!' line, while a header
			// holding a tab does not.
			Assert.True(PerseusConstants.GuessCsv("#!{Type}\tT\nName,A\n1\t2"));
			Assert.False(PerseusConstants.GuessCsv("Name\tA,B\n1,2"));
		}

		private static MatrixData ThreeRows(){
			MatrixData m = new MatrixData();
			m.Values.Set(new double[,]{{1, 2}, {3, 4}, {5, 6}});
			m.ColumnNames = new[]{"A", "B"}.ToList();
			m.ColumnDescriptions = new[]{"", ""}.ToList();
			m.AddStringColumn("Name", "", new[]{"r0", "r1", "r2"});
			m.AddCategoryColumn("Group", "", new[]{new[]{"g0"}, new[]{"g1"}, new[]{"g2"}});
			return m;
		}

		[Fact]
		public void CloneIsDeep(){
			MatrixData m = ThreeRows();
			MatrixData c = (MatrixData) m.Clone();
			c.Values[0, 0] = 9;
			c.StringColumns[0][0] = "changed";
			c.ColumnNames[0] = "Z";
			Assert.Equal(1, m.Values[0, 0]);
			Assert.Equal("r0", m.StringColumns[0][0]);
			Assert.Equal("A", m.ColumnNames[0]);
		}

		[Fact]
		public void ExtractRowsKeepsAnnotationColumnsAligned(){
			MatrixData m = ThreeRows();
			// The indices also set the new order: row 2 comes first, so column A reads 5 then 1.
			m.ExtractRows(new[]{2, 0});
			Assert.Equal(new[]{5.0, 1}, m.Values.GetColumn(0));
			Assert.Equal(new[]{"r2", "r0"}, m.StringColumns[0]);
			Assert.Equal(new[]{"g2"}, m.GetCategoryColumnEntryAt(0, 0));
			Assert.Equal(2, m.RowCount);
		}
	}
}

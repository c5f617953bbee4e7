/*
 * Checks the controls that show and load table data. These cover how a matrix's columns appear in
 * DataControl's TableView, how a typed upload file and a pasted matrix arrive, how
 * MultiListSelectorControl puts items into categories and builds sub-parameters, and how
 * DataTable2 and VirtualDataTable2 store rows. Each test stands alone. SmallMatrix supplies two
 * rows with one main, numeric, category, string and multi-numeric column each, and the second
 * row's multi-valued cells are empty.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BaseLib.Forms;
using BaseLib.Forms.Base;
using BaseLib.Forms.Table;
using BaseLib.Param;
using BaseLibS.Num.Matrix;
using BaseLibS.Param;
using BaseLibS.Table;
using PerseusApi.Document;
using PerseusApi.Generic;
using PerseusApi.Matrix;
using PerseusLib.Forms;
using PerseusLibS;
using PerseusLibS.Data.Matrix;
using PerseusLibS.Workflow;
using Xunit;

namespace Tests{
	public class TableTests{
		/// <summary>A two-row matrix with one column of each kind.</summary>
		private static IMatrixData SmallMatrix(){
			// The main column holds 1.5 and 2 as floats, which is why the view returns 1.5f and
			// 2f.
			MatrixData m = new MatrixData{Values = new FloatMatrixIndexer(new[,]{{1.5f}, {2f}}), ColumnNames = new List<string>{"Intensity A"}};
			m.AddNumericColumn("Score", "", new[]{7.0, 8.0});
			// The second row has no categories, so its cell is expected to show "".
			m.AddCategoryColumn("Site", "", new[]{new[]{"a", "b"}, new string[0]});
			m.AddStringColumn("Gene", "", new[]{"G1", "G2"});
			m.AddMultiNumericColumn("Peaks", "", new[]{new[]{1.0, 2.5}, new double[0]});
			return m;
		}

		[Fact]
		public void MatrixViewShowsEveryColumnKindRowByRow(){
			DataControl control = DataControlFactory.Create(DataType.Matrix);
			control.SetData(SmallMatrix());
			ITableModel table = control.Controls.OfType<TableView>().Single().TableModel;
			// Main columns come first, then numeric, category, string and multi-numeric, whatever
			// order they were added in.
			Assert.Equal(new[]{"Intensity A", "Score", "Site", "Gene", "Peaks"},
				Enumerable.Range(0, table.ColumnCount).Select(table.GetColumnName));
			Assert.Equal(2, table.RowCount);
			// Main values come back as float and numeric values as double. Multi-valued cells are
			// joined with ";", so {1.0, 2.5} becomes "1;2.5".
			Assert.Equal(new object[]{1.5f, 7.0, "a;b", "G1", "1;2.5"}, Enumerable.Range(0, 5).Select(c => table.GetEntry(0, c)));
			Assert.Equal(new object[]{2f, 8.0, "", "G2", ""}, Enumerable.Range(0, 5).Select(c => table.GetEntry(1, c)));
		}

		[Fact]
		public void TypedUploadFileFillsTheColumnsAndAMatrixWithNoColumnsShowsEmpty(){
			string file = Path.Combine(Path.GetTempPath(), "tableTest.txt");
			// A header line, then a "#!{Type}" line giving A the code E and Gene the code T, then
			// two data rows. The assertions below expect A among the main columns and Gene among
			// the string columns.
			File.WriteAllText(file, "A\tGene\n#!{Type}E\tT\n1\tg1\n2\tg2\n");
			IUpload upload = PerseusConstants.CreateUpload("Generic matrix upload", DataType.matrix);
			string err = null;
			Parameters param = upload.GetParameters(ref err);
			ParameterPanel panel = new ParameterPanel();
			panel.Init(param);
			// Reaches the single text box inside the panel's first control and sets the file path
			// the way a user would type it.
			panel.Controls[0].Controls.OfType<TableLayoutPanel>().Single().Controls.OfType<TextBox>().Single().Text = file;
			// Null means the panel accepted the values and wrote them back into param.
			Assert.Null(panel.SetParameters());
			MatrixData m = new MatrixData();
			IData[] suppl = null;
			IDocumentData[] docs = null;
			m.Upload(upload, param, ref suppl, ref docs, new ProcessInfo(new Settings(), null, null, 1));
			Assert.Equal(new[]{"A"}, m.ColumnNames);
			Assert.Equal(new[]{"Gene"}, m.StringColumnNames);
			// The paste names both columns in its first slot and leaves the other five slots
			// empty. The test expects two rows but a view with no columns.
			MatrixData pasted = new PerseusWorkflowModel().Paste(null, null,
				new PerseusPasteMatrixParam("Load"){Value = new[]{"A;Gene", "", "", "", "", ""}}, "A\tGene\n1\tg1\n2\tg2\n");
			DataControl control = DataControlFactory.Create(DataType.Matrix);
			control.SetData(pasted);
			TableView view = control.Controls.OfType<TableView>().Single();
			// Creating the handle and repainting forces layout and drawing, so a matrix with no
			// columns to show must get through both without throwing.
			control.CreateControl();
			view.Refresh();
			Assert.Equal((2, 0), (pasted.RowCount, view.TableModel.ColumnCount));
		}

		[Fact]
		public void SelectorKeepsEachItemInOneCategory(){
			var selector = new MultiListSelectorControl();
			string[] seen = null;
			selector.Init(new[]{"A", "B", "C"}, new[]{"Main", "Text"}, new System.Func<string[], Parameters>[]{
				s => { seen = s; return new Parameters(); }, null
			});
			// Selects C in Main, then A in Main, then C in Text. Putting C into Text removes it
			// from Main, so each item sits in at most one category.
			selector.SetSelected(0, 2, true);
			selector.SetSelected(0, 0, true);
			selector.SetSelected(1, 2, true);
			Assert.Equal(new[]{0}, selector.GetSelectedIndices(0));
			Assert.Equal(new[]{2}, selector.GetSelectedIndices(1));
			// Main's factory is called with Main's items, {"A"}. Text has no factory, so its slot
			// is null.
			IList<Parameters[]> sub = selector.GetSubParameterValues();
			Assert.Equal(new[]{"A"}, seen);
			Assert.Single(sub[0]);
			Assert.Null(sub[1]);
			// Clearing C from Main, where it no longer is, leaves Text untouched.
			selector.SetSelected(0, 2, false);
			Assert.Equal(new[]{2}, selector.GetSelectedIndices(1));
			selector.SetSelected(1, 2, false);
			Assert.Empty(selector.GetSelectedIndices(1));
		}

		[Fact]
		public void SelectExactFollowsTypeCodesAndHeuristicFollowsNames(){
			var selector = new MultiListSelectorControl();
			string[] names = {"Intensity A", "Score", "Reverse", "Gene names", "Peaks", "Odd"};
			selector.Init(names, new[]{"Main", "Numerical", "Categorical", "Text", "Multi-numerical"}, null);
			// One code per name. E, N, C, T and M put columns 0 to 4 into categories 0 to 4 in
			// order, and "X" matches none, so "Odd" stays unselected.
			FormUtil.SelectExact(names, new[]{"E", "N", "C", "T", "M", "X"}, selector);
			Assert.Equal(new[]{new[]{0}, new[]{1}, new[]{2}, new[]{3}, new[]{4}},
				Enumerable.Range(0, 5).Select(selector.GetSelectedIndices));
			selector.Init(names);
			// The heuristic uses the names passed to it, not the ones given to Init. "LFQ
			// intensity B" and "Ratio H/L" go to Main, "Peptides" to Numerical, "Potential
			// contaminant" to Categorical, "Gene names" and "x" to Text, and nothing goes to
			// Multi-numerical.
			FormUtil.SelectHeuristic(new[]{"LFQ intensity B", "Peptides", "Potential contaminant", "Gene names", "Ratio H/L", "x"}, selector);
			Assert.Equal(new[]{new[]{0, 4}, new[]{1}, new[]{2}, new[]{3, 5}, new int[0]},
				Enumerable.Range(0, 5).Select(selector.GetSelectedIndices));
		}

		[Fact]
		public void DataTableRemovesRowsGivenInAnyOrder(){
			var table = new DataTable2("Table", "");
			table.AddColumn("x", 70, ColumnType.Double);
			for (int i = 0; i < 5; i++){
				DataRow2 row = table.NewRow();
				row["x"] = i;
				table.AddRow(row);
			}
			// The indices are unsorted and contain 3 twice. Rows 0 and 3 go once each, leaving the
			// values 1, 2 and 4.
			table.RemoveRows(new[]{3, 0, 3});
			Assert.Equal(new[]{1.0, 2, 4}, table.GetValuesInColumn(0));
		}

		[Fact]
		public void VirtualTableKeepsOnlyPersistentCellsItIsGiven(){
			var table = new VirtualDataTable2("Table", "", 2);
			// Only Color is added with true as its last argument. It is the column the test later
			// writes to.
			table.AddColumn("Color", 60, ColumnType.Color, "", true);
			table.AddColumn("Name", 70, ColumnType.String);
			table.GetRowData = r => new object[]{"c" + r, "n" + r};
			// Row 0's Color then keeps "c0" from GetRowData until something overwrites it.
			table.FillPersistentData();
			table.SetEntry(1, 0, "red");
			// Row 1's Color reads back as "red" after SetEntry, while its Name still comes from
			// GetRowData as "n1".
			Assert.Equal(new object[]{"c0", "red", "n1"}, new[]{table.GetEntry(0, 0), table.GetEntry(1, "Color"), table.GetEntry(1, 1)});
			// Writing to Name, which was added without the true flag, must throw.
			Assert.Throws<System.InvalidOperationException>(() => table.SetEntry(0, 1, "x"));
		}
	}
}

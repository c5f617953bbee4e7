using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using BaseLib.Param;
using BaseLibS.Param;
using BaseLibS.Parse;
using PerseusApi.Utils;
using PerseusLib.Forms;
using PerseusLibS;

namespace PerseusPluginLib.Load{
	/// <summary>
	/// A file to load as a matrix and its column types. Choosing or dropping a file reads its
	/// header; the control shows the columns in the paste control to choose their types.
	/// </summary>
	[Serializable]
	public class PerseusLoadMatrixParam : PerseusPasteMatrixParam, BaseLibS.Param.IDropTarget, IParameterWf{
		public string File{ get; set; } = "";
		public string Filter{ get; set; }
		[NonSerialized] private LoadMatrixParameterControl control;

		public PerseusLoadMatrixParam(string name) : base(name){
		}

		/// <summary>The file, then the six slots of the column types, joined by tabs.</summary>
		public override string StringValue{
			get => File + "\t" + base.StringValue;
			set{
				int i = value.IndexOf('\t');
				File = i < 0 ? value : value.Substring(0, i);
				base.StringValue = i < 0 ? string.Join("\t", new string[6]) : value.Substring(i + 1);
			}
		}

		/// <summary>
		/// Takes the file and the columns of its header (types from its "Type" row, if any). A file
		/// that does not exist is kept for the upload to report.
		/// </summary>
		public void Drop(string file){
			File = file;
			if (!System.IO.File.Exists(file)){
				return;
			}
			string header = ReadHeaderText(file);
			Dictionary<string, string[]> annotationRows = new Dictionary<string, string[]>();
			string[] names = TabSep.GetColumnNames(new StringReader(header), 0, PerseusUtils.commentPrefix,
				PerseusUtils.commentPrefixExceptions, annotationRows, PerseusConstants.GuessCsv(header) ? ',' : '\t');
			SetColumns(names, annotationRows.TryGetValue("Type", out string[] types) ? types : null);
			control?.SetFile(file, header);
		}

		public static char GetSeparator(string file){
			return PerseusConstants.GuessCsv(ReadHeaderText(file)) ? ',' : '\t';
		}

		/// <summary>The header line of the file with the comment lines before and after it.</summary>
		private static string ReadHeaderText(string file){
			StringBuilder text = new StringBuilder();
			using (StreamReader reader = new StreamReader(file)){
				bool headerSeen = false;
				string line;
				while ((line = reader.ReadLine()) != null){
					bool comment = TabSep.IsComment(line, PerseusUtils.commentPrefix, PerseusUtils.commentPrefixExceptions);
					if (!comment && headerSeen){
						break;
					}
					headerSeen |= !comment;
					text.AppendLine(line);
				}
			}
			return text.ToString();
		}

		public IParameterControl CreateControl(){
			control = new LoadMatrixParameterControl(this);
			if (!string.IsNullOrEmpty(File) && System.IO.File.Exists(File)){
				control.SetFile(File, ReadHeaderText(File));
			}
			return control;
		}

		public override object Clone(){
			PerseusLoadMatrixParam p = (PerseusLoadMatrixParam) base.Clone();
			p.control = null;
			return p;
		}

		/// <summary>A file box with a button to choose the file, above the paste control.</summary>
		private class LoadMatrixParameterControl : IParameterControl{
			private readonly PerseusLoadMatrixParam param;
			private readonly TextBox fileBox = new TextBox{Dock = DockStyle.Fill};
			private readonly PerseusPasteMatrixControl matrixControl = new PerseusPasteMatrixControl{Dock = DockStyle.Fill};
			private readonly TableLayoutPanel panel = new TableLayoutPanel{ColumnCount = 2, RowCount = 2, Height = 420};

			public LoadMatrixParameterControl(PerseusLoadMatrixParam param){
				this.param = param;
				Button button = new Button{Text = "Select", Dock = DockStyle.Fill};
				button.Click += (sender, e) => {
					using (OpenFileDialog dialog = new OpenFileDialog{Filter = param.Filter}){
						if (dialog.ShowDialog() == DialogResult.OK){
							param.Drop(dialog.FileName);
						}
					}
				};
				// A file already taken (set here by Drop itself) is not read again.
				fileBox.TextChanged += (sender, e) => { if (fileBox.Text != param.File) param.Drop(fileBox.Text); };
				panel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
				panel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 80));
				panel.RowStyles.Add(new RowStyle(SizeType.Absolute, 30));
				panel.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
				panel.Controls.Add(fileBox, 0, 0);
				panel.Controls.Add(button, 1, 0);
				panel.Controls.Add(matrixControl, 0, 1);
				panel.SetColumnSpan(matrixControl, 2);
			}

			public Control Control => panel;

			public void SetFile(string file, string header){
				fileBox.Text = file;
				matrixControl.UpdateFile(header);
			}

			/// <summary>Takes the file and the column types and filters chosen; gives no error.</summary>
			public string WriteValue(){
				param.File = fileBox.Text;
				param.Value = matrixControl.Value;
				param.SubParams = matrixControl.GetSubParameterValues();
				return null;
			}
		}
	}
}

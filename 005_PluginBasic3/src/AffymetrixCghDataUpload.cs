/*
 * Upload action that lets the user pick one or more .txt files in a dialog, then passes the chosen
 * paths and the target matrix to LoadCghForm, shown modally. Parameters are empty because all
 * input comes from the dialog and the form.
 */
using System.Windows.Forms;
using BaseLibS.Graph;
using BaseLibS.Param;
using PerseusApi.Document;
using PerseusApi.Generic;
using PerseusApi.Matrix;
using Utils;

namespace PluginBasic3 {
    public class AffymetrixCghDataUpload : IMatrixUpload {
        public bool HasButton => true;
        public Bitmap2 DisplayImage => null;
        public string Description => "";
        public string[] HelpSupplTables => new string[0];
        public int NumSupplTables => 0;
        public string[] HelpDocuments => new string[0];
        public int NumDocuments => 0;
        public string Url => "http://docs.example/doku.php?id=perseus:bioinformatics:activities:MatrixUpload:AffymetrixCghDataUpload";
        public string Name => "Affymetrix CGH";
        /// <summary>
        /// Hidden whenever BuildType.publicVersion is true.
        /// </summary>
        public bool IsActive => !BuildType.publicVersion;
        public float DisplayRank => 2;

        public int GetMaxThreads(Parameters parameters) {
            return 1;
        }

        public void LoadData(IMatrixData matrixData, Parameters parameters, ref IMatrixData[] supplTables, ref IDocumentData[] documents, ProcessInfo processInfo) {
            OpenFileDialog loadDialog = new OpenFileDialog {
                Multiselect = true,
                Filter = "Tab separated File (*.txt)|*.txt",
                Title = "Load Affymatrix Cgh data..."
            };
            // A cancelled dialog sets ErrString to an empty string and returns, leaving the matrix
            // unchanged.
            if (loadDialog.ShowDialog() != DialogResult.OK) {
                processInfo.ErrString = "";
                return;
            }
            LoadCghForm form = new LoadCghForm(loadDialog.FileNames, matrixData);
            // ShowDialog blocks until the form closes. The form is disposed explicitly because a
            // form shown modally is not disposed when it closes.
            form.ShowDialog();
            form.Dispose();
        }

        public Parameters GetParameters(ref string errorString) {
            return new Parameters(new Parameter[0]);
        }
    }
}

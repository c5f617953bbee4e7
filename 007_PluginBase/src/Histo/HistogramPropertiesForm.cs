/*
 * A dialog with five labelled text boxes, laid out by AddRow in rows 29 pixels apart, that asks
 * for histogram size, range and bin count. Nothing is validated on OK. Each property parses its
 * box again every time it is read, so callers read them after the dialog closes. The whole-number
 * fields fall back to the values the form was opened with.
 */
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace PluginBase.Histo {
    /// <summary>
    /// Asks for the size of each histogram, the value range and the number of bins. A range bound
    /// that is not a number reads as NaN; a width, height or bin count that is not a whole number
    /// of at least 1 keeps the value the form was opened with.
    /// </summary>
    public class HistogramPropertiesForm : Form {
        private readonly TextBox widthBox;
        private readonly TextBox heightBox;
        private readonly TextBox minBox;
        private readonly TextBox maxBox;
        private readonly TextBox nbinsBox;
        /// <summary>
        /// Fallbacks that ParsePositive returns for the width, height and bin count boxes.
        /// </summary>
        private readonly int width0;
        private readonly int height0;
        private readonly int nbins0;

        public HistogramPropertiesForm(int width, int height, double min, double max, int nbins) {
            width0 = width;
            height0 = height;
            nbins0 = nbins;
            Text = "Histogram properties";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(260, 190);
            widthBox = AddRow("Width", width.ToString(), 0);
            heightBox = AddRow("Height", height.ToString(), 1);
            // Min and max are written and parsed with the invariant culture, so 0.5 shows as "0.5"
            // in any locale and reads back the same. A NaN bound shows as "NaN" and reads back as
            // NaN.
            minBox = AddRow("Minimum", min.ToString(CultureInfo.InvariantCulture), 2);
            maxBox = AddRow("Maximum", max.ToString(CultureInfo.InvariantCulture), 3);
            nbinsBox = AddRow("Number of bins", nbins.ToString(), 4);
            Button okButton = new Button {Text = "OK", DialogResult = DialogResult.OK, Location = new Point(94, 158), Width = 75};
            Button cancelButton = new Button {Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(175, 158), Width = 75};
            Controls.Add(okButton);
            Controls.Add(cancelButton);
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }

        private TextBox AddRow(string label, string value, int row) {
            // Each label sits 3 pixels below its box so the text lines up with the box's text.
            Controls.Add(new Label {Text = label, Location = new Point(10, 13 + row * 29), Width = 100});
            TextBox box = new TextBox {Text = value, Location = new Point(120, 10 + row * 29), Width = 130};
            Controls.Add(box);
            return box;
        }

        private static int ParsePositive(string s, int fallback) {
            // Text that is not a whole number, such as "2.5" or "0", gives the fallback. For
            // example, "0" bins keeps nbins0.
            return int.TryParse(s, out int v) && v >= 1 ? v : fallback;
        }

        private static double ParseDouble(string s) {
            return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out double v) ? v : double.NaN;
        }

        public int HistogramWidth => ParsePositive(widthBox.Text, width0);
        public int HistogramHeight => ParsePositive(heightBox.Text, height0);
        public double Min => ParseDouble(minBox.Text);
        public double Max => ParseDouble(maxBox.Text);
        public int Nbins => ParsePositive(nbinsBox.Text, nbins0);
    }
}

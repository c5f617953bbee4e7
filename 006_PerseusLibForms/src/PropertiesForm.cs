/*
 * A dialog for a data node's alternative name, description, fill colour and line colour. The
 * caller sets the four properties before showing it, which fills the controls and also records
 * each value as a baseline. After the dialog closes, the getters read the controls, and each
 * HasChanged property compares the control against its baseline. The colour buttons hold their
 * colour in their own BackColor, so each click edits that state directly.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PerseusLib.Forms {
    /// <summary>
    /// Edits a data node's alternative name, description, fill and line colours. The
    /// ...HasChanged flags tell which of them the user changed.
    /// </summary>
    public class PropertiesForm : Form {
        private readonly TextBox altNameBox = new TextBox {Dock = DockStyle.Fill};
        private readonly TextBox descriptionBox = new TextBox {Dock = DockStyle.Fill, Multiline = true, ScrollBars = ScrollBars.Vertical};
        private readonly Button fillColorButton = new Button {Text = "Fill colour", Dock = DockStyle.Fill};
        private readonly Button lineColorButton = new Button {Text = "Line colour", Dock = DockStyle.Fill};
        /// <summary>
        /// Baselines written only by the property setters. If the caller never sets AltName, the
        /// baseline stays "", so any typed text counts as a change.
        /// </summary>
        private string altName = "";
        private string description = "";
        /// <summary>
        /// Color fields start as Color.Empty, whose ARGB is 0, until FillColor or LineColor is set.
        /// </summary>
        private Color fillColor;
        private Color lineColor;

        public PropertiesForm() {
            Text = "Properties";
            Width = 420;
            Height = 300;
            // Manual placement means the window opens at its Location, which the caller has to
            // set.
            StartPosition = FormStartPosition.Manual;
            // Four rows: a fixed 28 px name row, a description row that takes the rest of the
            // height, a 30 px colour row and a 34 px row for OK and Cancel.
            var table = new TableLayoutPanel {Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 4};
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 110));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            table.RowStyles.Add(new RowStyle(SizeType.Absolute, 28));
            table.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
            table.RowStyles.Add(new RowStyle(SizeType.Absolute, 30));
            table.RowStyles.Add(new RowStyle(SizeType.Absolute, 34));
            table.Controls.Add(new Label {Text = "Alternative name", Dock = DockStyle.Fill}, 0, 0);
            table.Controls.Add(altNameBox, 1, 0);
            table.Controls.Add(new Label {Text = "Description", Dock = DockStyle.Fill}, 0, 1);
            table.Controls.Add(descriptionBox, 1, 1);
            table.Controls.Add(fillColorButton, 0, 2);
            table.Controls.Add(lineColorButton, 1, 2);
            var ok = new Button {Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right};
            var cancel = new Button {Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right};
            var buttons = new Panel {Dock = DockStyle.Fill};
            buttons.Controls.Add(ok);
            buttons.Controls.Add(cancel);
            table.Controls.Add(buttons, 1, 3);
            Controls.Add(table);
            AcceptButton = ok;
            CancelButton = cancel;
            // If the colour dialog is cancelled, ChooseColor returns the old colour, so the button
            // and FillColorHasChanged stay as they were.
            fillColorButton.Click += (sender, args) => fillColorButton.BackColor = ChooseColor(fillColorButton.BackColor);
            lineColorButton.Click += (sender, args) => lineColorButton.BackColor = ChooseColor(lineColorButton.BackColor);
        }

        private static Color ChooseColor(Color color) {
            using (var cd = new ColorDialog {Color = color}) {
                // The dialog is disposed by the using block whichever result comes back.
                return cd.ShowDialog() == DialogResult.OK ? cd.Color : color;
            }
        }

        public string AltName {
            get => altNameBox.Text;
            // A null value is stored as "" in both the box and the baseline, so a null name does
            // not count as changed while the box stays empty.
            set => altNameBox.Text = altName = value ?? "";
        }

        public string Description {
            get => descriptionBox.Text;
            set => descriptionBox.Text = description = value ?? "";
        }

        public Color FillColor {
            get => fillColorButton.BackColor;
            set => fillColorButton.BackColor = fillColor = value;
        }

        public Color LineColor {
            get => lineColorButton.BackColor;
            set => lineColorButton.BackColor = lineColor = value;
        }

        public bool AltNameHasChanged => AltName != altName;
        public bool DescriptionHasChanged => Description != description;
        /// <summary>
        /// Comparing ToArgb ignores how the colour was named. Color.Red and Color.FromArgb(255,
        /// 255, 0, 0) differ under == but have the same ARGB, so picking the same shade is not a
        /// change.
        /// </summary>
        public bool FillColorHasChanged => FillColor.ToArgb() != fillColor.ToArgb();
        public bool LineColorHasChanged => LineColor.ToArgb() != lineColor.ToArgb();
    }
}

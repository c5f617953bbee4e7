using System;
using System.Drawing;
using System.Windows.Forms;
using BaseLib.Graphic;
using BaseLibS.Drawing;

namespace PluginBase.SeqLogo {
    /// <summary>
    /// The colour of each amino acid in the logos, one button per residue in the order of
    /// SequenceLogo.aas; a click on a button picks its colour. Closing only hides the form, so it
    /// can be shown again with its colours.
    /// </summary>
    public class AminoAcidColorsForm : Form {
        private readonly Color2[] colors = new Color2[SequenceLogo.aas.Length];
        private readonly Button[] buttons = new Button[SequenceLogo.aas.Length];

        public AminoAcidColorsForm() {
            Text = "Amino acid colors";
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ShowInTaskbar = false;
            ClientSize = new Size(2 * 110 + 10, 10 * 28 + 10);
            for (int i = 0; i < colors.Length; i++) {
                colors[i] = DefaultColor(SequenceLogo.aas[i]);
                int index = i;
                buttons[i] = new Button {
                    Text = SequenceLogo.aas[i].ToString(), Location = new Point(10 + i / 10 * 110, 10 + i % 10 * 28),
                    Size = new Size(100, 24), BackColor = colors[i].ToColor(), ForeColor = Color.White
                };
                buttons[i].Click += (sender, args) => ChooseColor(index);
                Controls.Add(buttons[i]);
            }
        }

        /// <summary>Acidic residues red, basic blue, amides purple, other polar ones green, hydrophobic black.</summary>
        private static Color2 DefaultColor(char aa) {
            switch (aa) {
                case 'D':
                case 'E':
                    return Color2.Red;
                case 'K':
                case 'R':
                case 'H':
                    return Color2.Blue;
                case 'N':
                case 'Q':
                    return Color2.FromArgb(128, 0, 128);
                case 'S':
                case 'T':
                case 'Y':
                case 'C':
                case 'G':
                    return Color2.Green;
                default:
                    return Color2.Black;
            }
        }

        public Color2[] GetColors() {
            return (Color2[]) colors.Clone();
        }

        private void ChooseColor(int index) {
            using (ColorDialog dialog = new ColorDialog {Color = colors[index].ToColor(), AllowFullOpen = true}) {
                if (dialog.ShowDialog() != DialogResult.OK) {
                    return;
                }
                colors[index] = dialog.Color.ToColor2();
                buttons[index].BackColor = dialog.Color;
            }
            // The logos read the colours when they paint, so every open window is repainted.
            foreach (Form form in Application.OpenForms) {
                if (form != this) {
                    form.Invalidate(true);
                }
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e) {
            if (e.CloseReason == CloseReason.UserClosing) {
                e.Cancel = true;
                Hide();
            }
            base.OnFormClosing(e);
        }
    }
}

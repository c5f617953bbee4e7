using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace PerseusLib.Forms {
    /// <summary>
    /// The ribbon: one tab per data type, each holding sections of activity menus and buttons.
    /// Tabs and sections are collected first and laid out by Pack.
    /// </summary>
    public class CommandControl : UserControl {
        private readonly TabControl tabControl = new TabControl {Dock = DockStyle.Fill, Margin = new Padding(0)};
        private readonly List<CommandTabControl> tabs = new List<CommandTabControl>();
        private float scale;

        public CommandControl(float scale) {
            this.scale = scale;
            Controls.Add(tabControl);
        }

        public void AddTab(CommandTabControl tab) {
            tabs.Add(tab);
        }

        /// <summary>
        /// Puts each tab's sections side by side on its page. The ribbon is as high as its
        /// highest section.
        /// </summary>
        public void Pack(float scale) {
            this.scale = scale;
            tabControl.TabPages.Clear();
            int height = 0;
            foreach (var tab in tabs) {
                var flow = new FlowLayoutPanel {Dock = DockStyle.Fill, WrapContents = false, AutoScroll = true, Margin = new Padding(0)};
                foreach (var section in tab.Panels) {
                    section.Pack(scale);
                    section.Dock = DockStyle.None;
                    flow.Controls.Add(section);
                    height = Math.Max(height, section.Height);
                }
                tab.Controls.Clear();
                tab.Controls.Add(flow);
                tabControl.TabPages.Add(tab);
            }
            Height = (int) ((height + 32) * scale);
        }
    }

    /// <summary>One ribbon tab; its sections are laid out by CommandControl.Pack.</summary>
    public class CommandTabControl : TabPage {
        public List<CommandSectionControl> Panels { get; } = new List<CommandSectionControl>();
    }

    /// <summary>
    /// A ribbon section: drop-down menus (one per heading) and buttons, with the section's image
    /// and title below them. Menus fill up to three rows, column by column.
    /// </summary>
    public class CommandSectionControl : UserControl {
        private const int rows = 3;
        public List<ToolStripDropDownButton> Menues { get; } = new List<ToolStripDropDownButton>();
        public List<ToolStripButton> Buttons { get; } = new List<ToolStripButton>();
        public Image Image { get; set; }

        internal void Pack(float scale) {
            Controls.Clear();
            int itemHeight = PerseusMainControl.ribbonItemHeight + 2;
            int menuWidth = PerseusMainControl.ribbonMenuWidth + 2;
            int cols = Math.Max(1, (int) Math.Ceiling(Menues.Count / (double) rows));
            int buttonRows = Buttons.Count == 0 ? 0 : 1;
            var strip = new ToolStrip {
                LayoutStyle = ToolStripLayoutStyle.Flow, GripStyle = ToolStripGripStyle.Hidden, Dock = DockStyle.Fill,
                BackColor = SystemColors.Control, RenderMode = ToolStripRenderMode.System
            };
            strip.Items.AddRange(Menues.Cast<ToolStripItem>().ToArray());
            strip.Items.AddRange(Buttons.Cast<ToolStripItem>().ToArray());
            var title = new Label {
                Text = Text, Image = Image == null ? null : new Bitmap(Image, 14, 14), ImageAlign = ContentAlignment.MiddleLeft,
                TextAlign = ContentAlignment.MiddleCenter, Dock = DockStyle.Bottom, Height = 16, BackColor = Color.Gainsboro
            };
            Controls.Add(strip);
            Controls.Add(title);
            Width = (int) (Math.Max(cols * menuWidth, Math.Min(Buttons.Count, 4) * (PerseusMainControl.ribbonItemHeight + 4)) * scale) + 4;
            int menuRows = Math.Min(rows, Menues.Count);
            int buttonLines = (int) Math.Ceiling(Buttons.Count * (PerseusMainControl.ribbonItemHeight + 4) / (double) Width);
            Height = (int) (((menuRows + Math.Max(buttonRows, buttonLines)) * itemHeight + 8) * scale) + title.Height;
        }
    }
}

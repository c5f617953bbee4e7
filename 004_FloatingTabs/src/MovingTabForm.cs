/*
 * A borderless form with a label that shows a name, restyled through the MovingFormMode setter. On
 * sets a white background, shows the plain name and shows the form. Dock and New prefix "+" or "*"
 * and use gray tones without calling Show. Off hides the form. In every visible mode the width
 * follows the label width, and the form starts at zero size.
 */
using System.Drawing;
using System.Windows.Forms;

namespace FloatingTabs
{
    internal class MovingTabForm : Form
    {
        /// <summary>
        /// A separate field from the form's inherited Name property. It is read only when a mode
        /// method rebuilds the label, so a change shows only on the next mode switch.
        /// </summary>
        public string Name;
        public enum MovingFormModes
        {
            On,
            Off,
            Dock,
            New,
            OnHiddenForm
        }

        private MovingFormModes _movingFormMode = MovingFormModes.Off;
        readonly Label Label = new Label();

        public MovingTabForm()
        {
            FormBorderStyle = FormBorderStyle.None;
            BackColor = Color.Aqua;
            Width = 0;
            Height = 0;
            Controls.Add(Label);
        }

        public MovingFormModes MovingFormMode
        {
            get => _movingFormMode;

            set
            {
                _movingFormMode = value;
                // OnHiddenForm has no case here: the value is stored but the form is left as it
                // was.
                switch (_movingFormMode)
                {
                    case MovingFormModes.On:
                        ModeOn();
                        break;
                    case MovingFormModes.Off:
                        ModeOff();
                        break;
                    case MovingFormModes.Dock:
                        ModeDock();
                        break;
                    case MovingFormModes.New:
                        ModeNew();
                        break;
                }
            }
        }

        /// <summary>
        /// TabPage and HoverTab are only stored here and are never read by this class.
        /// </summary>
        public TabPage TabPage { get; set; }
        public TabPage HoverTab
        {
            get; set;
        }

        public void ModeDock()
        {
            BackColor = Color.Gray;
            Label.Text = "+" + Name;
            Width = Label.Width;
        }

        public void ModeNew()
        {
            BackColor = Color.LightGray;
            Label.Text = "*" + Name;
            Width = Label.Width;
        }

        public void ModeOn()
        {
            BackColor = Color.White;
            Label.Text =  Name;
            Width = Label.Width;
            Show();
        }
        public void ModeOff()
        {
            Hide();
        }

    }
}

using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using static FloatingTabs.DockableControl;

namespace FloatingTabs {
    public partial class BaseGrid {
        #region Components

        private void InitializeComponent() {
            Dock = DockStyle.Fill;
            BackgroundImageLayout=ImageLayout.Zoom; 
            LoadPictureBox();
            SizeChanged += (sender, args) => ArrangeControls();
        }

        #endregion
        
        internal List<DockableControl> DockableControlsDocked => DockableControls.FindAll(d => d.Status == States.Docked);
  
        //Attributes
        private int NCols => _colSizes.Length;
        private int NRows => _rowSizes.Length;
        private double _rowPosition(int n) => _rowSizes.Take(n).Sum();
        private double _colPosition(int n) => _colSizes.Take(n).Sum();
        private int _selectedX1 = -1, _selectedX2 = -1, _selectedY1 = -1, _selectedY2 = -1;
        
        //attributes
        double[] _rowSizes = new double[2], _colSizes = new double[2];
        public List<DockableControl> DockableControls { get; set; } = new List<DockableControl>();
    }
}

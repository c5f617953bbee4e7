/*
 * Wraps a TabControl as a dockable panel that fills the content area. It accepts a merge only from
 * another such panel, whose every tab page it moves across.
 */
using System.Drawing;
using System.Windows.Forms;

namespace FloatingTabs {
    public class DockableTabControl : DockableControl {
        public readonly TabControl TabControl;
      
        public DockableTabControl(TabControl tabControl, Color? headerColor= null) : base(headerColor) {
            TabControl=tabControl;
            TabControl.Dock=DockStyle.Fill;
            MainControl.Controls.Add(TabControl);
        }
        
        public override bool MergeWith(DockableControl g) {
            if ((g as DockableTabControl) is null) return false;
 
            DockableTabControl dtc= g as DockableTabControl;
            foreach (TabPage tp in dtc.TabControl.TabPages) {
                dtc.TabControl.TabPages.Remove(tp);
                TabControl.TabPages.Add(tp);
            }

            return true;
        }
    }
}

using PluginBase.PunchcardChart;

namespace PluginBase.Profile {
    /// <summary>
    /// The reference profile editor of the profile plot. It is the punchcard chart's editor: both
    /// windows share ProfileControlBase, whose reference profile it draws and edits.
    /// </summary>
    public class ProfileDefinitionView : PunchcardDefinitionView {
    }
}

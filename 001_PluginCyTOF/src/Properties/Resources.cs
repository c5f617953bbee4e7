// The strongly typed resources of the CyTOF plug-in: blank placeholder images for the ribbon and
// the tool bars of its windows.
namespace PluginCyTOF.Properties {
    using System.Drawing;
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// Every property below reads one image by its name through the shared ResourceManager, using
    /// Culture, from the resource set named "PluginCyTOF.Properties.Resources" in this class's
    /// assembly.
    /// </summary>
    internal class Resources {
        /// <summary>
        /// Null until ResourceManager is first read. After that it holds the manager that every
        /// later lookup uses.
        /// </summary>
        private static ResourceManager resourceMan;

        /// <summary>
        /// The manager is built on the first read, with the resource name and this type's assembly.
        /// Each read after that returns the stored instance through the null-coalescing assignment.
        /// </summary>
        internal static ResourceManager ResourceManager =>
            resourceMan ?? (resourceMan = new ResourceManager("PluginCyTOF.Properties.Resources", typeof(Resources).Assembly));

        /// <summary>
        /// Every lookup passes this culture. While it is left null, ResourceManager uses the
        /// thread's current UI culture to pick the localized resource.
        /// </summary>
        internal static CultureInfo Culture { get; set; }
        /// <summary>
        /// GetObject returns null when no resource has this name, and the cast then yields a null
        /// Bitmap. A resource of another type under the name makes the cast throw
        /// InvalidCastException.
        /// </summary>
        internal static Bitmap appendPointButton => (Bitmap) ResourceManager.GetObject("appendPointButton", Culture);
        internal static Bitmap calculate => (Bitmap) ResourceManager.GetObject("calculate", Culture);
        internal static Bitmap colorzc => (Bitmap) ResourceManager.GetObject("colorzc", Culture);
        internal static Bitmap definepolygon => (Bitmap) ResourceManager.GetObject("definepolygon", Culture);
        internal static Bitmap deleteButton => (Bitmap) ResourceManager.GetObject("deleteButton", Culture);
        internal static Bitmap editPointButton => (Bitmap) ResourceManager.GetObject("editPointButton", Culture);
        internal static Bitmap exportSelection => (Bitmap) ResourceManager.GetObject("exportSelection", Culture);
        internal static Bitmap exportpolygon => (Bitmap) ResourceManager.GetObject("exportpolygon", Culture);
        internal static Bitmap fcsUpload => (Bitmap) ResourceManager.GetObject("fcsUpload", Culture);
        internal static Bitmap freehand => (Bitmap) ResourceManager.GetObject("freehand", Culture);
        internal static Bitmap fromClipboardButton => (Bitmap) ResourceManager.GetObject("fromClipboardButton", Culture);
        internal static Bitmap fromMatrixButton => (Bitmap) ResourceManager.GetObject("fromMatrixButton", Culture);
        internal static Bitmap fullRangesButton => (Bitmap) ResourceManager.GetObject("fullRangesButton", Culture);
        internal static Bitmap histogram_Image => (Bitmap) ResourceManager.GetObject("histogram_Image", Culture);
        internal static Bitmap insertPointButton => (Bitmap) ResourceManager.GetObject("insertPointButton", Culture);
        internal static Bitmap label => (Bitmap) ResourceManager.GetObject("label", Culture);
        internal static Bitmap loadFromFileButton => (Bitmap) ResourceManager.GetObject("loadFromFileButton", Culture);
        /// <summary>
        /// The key strings are case-sensitive and must match the resource names exactly. The
        /// property name is only the access point, so renaming a property leaves its lookup
        /// unchanged.
        /// </summary>
        internal static Bitmap minus1 => (Bitmap) ResourceManager.GetObject("minus1", Culture);
        internal static Bitmap multipleColors => (Bitmap) ResourceManager.GetObject("multipleColors", Culture);
        internal static Bitmap pdf_icon_small => (Bitmap) ResourceManager.GetObject("pdf_icon_small", Culture);
        internal static Bitmap plus1 => (Bitmap) ResourceManager.GetObject("plus1", Culture);
        internal static Bitmap poli => (Bitmap) ResourceManager.GetObject("poli", Culture);
        internal static Bitmap propertiesButton_Image => (Bitmap) ResourceManager.GetObject("propertiesButton_Image", Culture);
        internal static Bitmap quad => (Bitmap) ResourceManager.GetObject("quad", Culture);
        internal static Bitmap rectangle => (Bitmap) ResourceManager.GetObject("rectangle", Culture);
        internal static Bitmap refreshX => (Bitmap) ResourceManager.GetObject("refreshX", Culture);
        internal static Bitmap refreshY => (Bitmap) ResourceManager.GetObject("refreshY", Culture);
        /// <summary>
        /// refresh_button, refreshX and refreshY are three separate keys. Each property looks up
        /// only its own string.
        /// </summary>
        internal static Bitmap refresh_button => (Bitmap) ResourceManager.GetObject("refresh_button", Culture);
        internal static Bitmap selectToolStripMenuItem_Image => (Bitmap) ResourceManager.GetObject("selectToolStripMenuItem_Image", Culture);
        internal static Bitmap size => (Bitmap) ResourceManager.GetObject("size", Culture);
        internal static Bitmap type => (Bitmap) ResourceManager.GetObject("type", Culture);
        internal static Bitmap zoomInButton => (Bitmap) ResourceManager.GetObject("zoomInButton", Culture);
        internal static Bitmap zoomOutButton => (Bitmap) ResourceManager.GetObject("zoomOutButton", Culture);
        internal static Bitmap zoomOutHorizontalButton => (Bitmap) ResourceManager.GetObject("zoomOutHorizontalButton", Culture);
        internal static Bitmap zoomOutVerticalButton => (Bitmap) ResourceManager.GetObject("zoomOutVerticalButton", Culture);
        /// <summary>
        /// Each read performs a fresh lookup through GetObject, and the Bitmap is not stored here.
        /// </summary>
        internal static Bitmap zoomToolStripMenuItem_Image => (Bitmap) ResourceManager.GetObject("zoomToolStripMenuItem_Image", Culture);
    }
}

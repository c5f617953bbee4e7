// The strongly typed resources of the main window: blank placeholder images and plain strings.
namespace PerseusLib.Properties {
    using System.Drawing;
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// The lookups go through one ResourceManager for the embedded resource set
    /// "PerseusLib.Properties.Resources". That name has to match the compiled resources, or every
    /// getter below throws MissingManifestResourceException.
    /// </summary>
    internal class Resources {
        /// <summary>
        /// Filled on the first access to ResourceManager and reused after that.
        /// </summary>
        private static ResourceManager resourceMan;

        /// <summary>
        /// Created lazily: ?? builds the manager only while resourceMan is null, and every later
        /// call returns the cached instance.
        /// </summary>
        internal static ResourceManager ResourceManager =>
            resourceMan ?? (resourceMan = new ResourceManager("PerseusLib.Properties.Resources", typeof(Resources).Assembly));

        /// <summary>
        /// When Culture is null, ResourceManager looks values up for the current UI culture.
        /// Setting it makes every getter below use that culture instead.
        /// </summary>
        internal static CultureInfo Culture { get; set; }
        /// <summary>
        /// Each access calls GetObject again rather than caching the image. If no resource of that
        /// name exists, the result is null, and casting null to Bitmap gives null. A resource of
        /// another type throws InvalidCastException.
        /// </summary>
        internal static Bitmap Perseus => (Bitmap) ResourceManager.GetObject("Perseus", Culture);
        internal static Bitmap blue => (Bitmap) ResourceManager.GetObject("blue", Culture);
        internal static Bitmap calculate => (Bitmap) ResourceManager.GetObject("calculate", Culture);
        internal static Bitmap cancelButton_Image => (Bitmap) ResourceManager.GetObject("cancelButton_Image", Culture);
        internal static Bitmap danger_9_64 => (Bitmap) ResourceManager.GetObject("danger_9_64", Culture);
        internal static Bitmap document => (Bitmap) ResourceManager.GetObject("document", Culture);
        internal static Bitmap downstreamSelectionButton_Image => (Bitmap) ResourceManager.GetObject("downstreamSelectionButton_Image", Culture);
        internal static Bitmap exit => (Bitmap) ResourceManager.GetObject("exit", Culture);
        internal static Bitmap export => (Bitmap) ResourceManager.GetObject("export", Culture);
        internal static Bitmap exportGraphicsButton_Image => (Bitmap) ResourceManager.GetObject("exportGraphicsButton_Image", Culture);
        internal static Bitmap fullScreen => (Bitmap) ResourceManager.GetObject("fullScreen", Culture);
        internal static Bitmap help2 => (Bitmap) ResourceManager.GetObject("help2", Culture);
        internal static Bitmap import => (Bitmap) ResourceManager.GetObject("import", Culture);
        internal static Bitmap multProc => (Bitmap) ResourceManager.GetObject("multProc", Culture);
        internal static Bitmap open => (Bitmap) ResourceManager.GetObject("open", Culture);
        internal static Bitmap processing => (Bitmap) ResourceManager.GetObject("processing", Culture);
        internal static Bitmap propertiesButton => (Bitmap) ResourceManager.GetObject("propertiesButton", Culture);
        internal static Bitmap relayoutButton_Image => (Bitmap) ResourceManager.GetObject("relayoutButton_Image", Culture);
        internal static Bitmap removeNodesButton_Image => (Bitmap) ResourceManager.GetObject("removeNodesButton_Image", Culture);
        internal static Bitmap save => (Bitmap) ResourceManager.GetObject("save", Culture);
        internal static Bitmap saveAsButton => (Bitmap) ResourceManager.GetObject("saveAsButton", Culture);
        internal static Bitmap save_as => (Bitmap) ResourceManager.GetObject("save_as", Culture);
        internal static Bitmap upstreamSelectionButton_Image => (Bitmap) ResourceManager.GetObject("upstreamSelectionButton_Image", Culture);
        /// <summary>
        /// This one is read as an Icon rather than a Bitmap, so it has to be stored as an icon
        /// resource, or the cast throws.
        /// </summary>
        internal static Icon Perseus1 => (Icon) ResourceManager.GetObject("Perseus1", Culture);
        /// <summary>
        /// The string getters use GetString, which returns null when the key is absent and throws
        /// InvalidOperationException when the stored value is not a string.
        /// </summary>
        internal static string PerseusMainControl_AddVisualization_Visualization => ResourceManager.GetString("PerseusMainControl_AddVisualization_Visualization", Culture);
        internal static string PerseusMainControl_EditProperties_Properties => ResourceManager.GetString("PerseusMainControl_EditProperties_Properties", Culture);
        internal static string PerseusMainControl_GetParameters_No_input_data_ => ResourceManager.GetString("PerseusMainControl_GetParameters_No_input_data_", Culture);
        internal static string PerseusMainForm_AddMenuItems_Annotation_download => ResourceManager.GetString("PerseusMainForm_AddMenuItems_Annotation_download", Culture);
        internal static string PerseusMainForm_AddMenuItems_Create_annotation => ResourceManager.GetString("PerseusMainForm_AddMenuItems_Create_annotation", Culture);
        internal static string PerseusMainForm_AddMenuItems_Export => ResourceManager.GetString("PerseusMainForm_AddMenuItems_Export", Culture);
        internal static string PerseusMainForm_AddMenuItems_Import => ResourceManager.GetString("PerseusMainForm_AddMenuItems_Import", Culture);
        /// <summary>
        /// The key names of these strings are kept exactly as stored in the resource file. Renaming
        /// a property here is safe only if the key string in quotes stays the same.
        /// </summary>
        internal static string PerseusMainForm_SaveAsMenuItem_OnClick_Stored_perseus_session____sps____sps => ResourceManager.GetString("PerseusMainForm_SaveAsMenuItem_OnClick_Stored_perseus_session____sps____sps", Culture);
        internal static string PerseusMainForm_WorkflowExportMenuItem_OnClick_XML_file____xml____xml => ResourceManager.GetString("PerseusMainForm_WorkflowExportMenuItem_OnClick_XML_file____xml____xml", Culture);
        internal static string PerseusMainForm_WorkflowImportMenuItem_OnClick_Perseus_workflow_xml____xml____xml => ResourceManager.GetString("PerseusMainForm_WorkflowImportMenuItem_OnClick_Perseus_workflow_xml____xml____xml", Culture);
        internal static string PerseusMainFrom_LinkToPluginStore => ResourceManager.GetString("PerseusMainFrom_LinkToPluginStore", Culture);
    }
}

namespace PluginBase.Properties {
    internal partial class Resources {
        /// <summary>
        ///   Help text of the "Experiment" choice of the sequencing data upload.
        /// </summary>
        internal static string RnaSeqParam => ResourceManager.GetString("RnaSeqParam", Culture);

        /// <summary>
        ///   Help text of "Report non-binary splicing events".
        /// </summary>
        internal static string NonBinarySplicingParam => ResourceManager.GetString("NonBinarySplicingParam", Culture);
    }
}

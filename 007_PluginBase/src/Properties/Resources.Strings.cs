namespace PluginBase.Properties {
	/// <summary>
	/// Help strings of the upload parameters, read from the same resources as the images.
	/// </summary>
	internal partial class Resources {
		internal static string RnaSeqParam => ResourceManager.GetString("RnaSeqParam", resourceCulture);

		internal static string NonBinarySplicingParam => ResourceManager.GetString("NonBinarySplicingParam", resourceCulture);
	}
}

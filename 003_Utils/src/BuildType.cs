namespace Utils {
    /// <summary>
    /// Which activities this build offers. This is the build in which every activity is active.
    /// </summary>
    public static class BuildType {
        public static bool publicVersion = false;
        public static bool advancedPerseusFeatures = true;
    }
}

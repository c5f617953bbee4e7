namespace PluginBase.SeqLogo {
    public static class SequenceLogo {
        /// <summary>The one-letter codes of the 20 amino acids, in the row order of every profile matrix.</summary>
        public const string aas = "ACDEFGHIKLMNPQRSTVWY";
    }
}

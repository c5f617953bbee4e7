using System;

namespace Utils.Parsing.GenomeRange.FeatureFormat.EnsembleAttributes
{
    /// <summary>
    /// Biotype of a gene or transcript as written in the annotation; ProteinCoding is another
    /// spelling of protein_coding. Values the enum does not know are read as Other.
    /// </summary>
    public enum BioTypeEnum
    {
        Other,
        protein_coding,
        ProteinCoding = protein_coding,
        lncRNA,
        pseudogene
    }

    /// <summary>
    /// Tags of a transcript; tags the enum does not know are read as other.
    /// </summary>
    public enum TagEnum
    {
        other,
        CCDS,
        basic,
        alternative_5_UTR,
        alternative_3_UTR
    }

    /// <summary>
    /// The group of a biotype: "protein_coding", "long_noncoding", "pseudogene" or "other".
    /// </summary>
    public class BioType
    {
        public BioTypeEnum Type { get; }

        public BioType(BioTypeEnum type)
        {
            Type = type;
        }

        public static BioTypeEnum Parse(string s)
        {
            return s != null && Enum.TryParse(s, false, out BioTypeEnum b) ? b : BioTypeEnum.Other;
        }

        public static TagEnum ParseTag(string s)
        {
            return s != null && Enum.TryParse(s, false, out TagEnum t) ? t : TagEnum.other;
        }

        public override string ToString()
        {
            switch (Type)
            {
                case BioTypeEnum.protein_coding:
                    return "protein_coding";
                case BioTypeEnum.lncRNA:
                    return "long_noncoding";
                case BioTypeEnum.pseudogene:
                    return "pseudogene";
                default:
                    return "other";
            }
        }
    }
}

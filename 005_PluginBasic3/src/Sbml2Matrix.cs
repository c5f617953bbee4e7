/*
 * Reads the chosen SBML files and turns their reactions into a text-only matrix with one row per
 * kept reaction. A reaction is kept only if its modifiers carry at least one UniProt ID and its
 * products or reactants carry at least one ChEBI ID. The six result lists grow in step, one entry
 * per kept reaction, so index i in each list refers to the same reaction. Any previous matrix
 * content is cleared and replaced by six ';'-joined string columns.
 */
using System.Collections.Generic;
using BaseLibS.Graph;
using BaseLibS.Param;
using BaseLibS.Util;
using PerseusApi.Document;
using PerseusApi.Generic;
using PerseusApi.Matrix;
using Utils;
using Utils.Parsing.Sbml;

namespace PluginBasic3 {
    public class Sbml2Matrix : IMatrixUpload {
        public bool HasButton => true;
        public Bitmap2 DisplayImage => null;
        public string Description => "";
        public string[] HelpSupplTables => new string[0];
        public int NumSupplTables => 0;
        public string[] HelpDocuments => new string[0];
        public int NumDocuments => 0;
        public string Url => "http://docs.example/doku.php?id=perseus:bioinformatics:activities:MatrixUpload:Sbml2Matrix";
        public string Name => "SBML to matrix";
        public bool IsActive => !BuildType.publicVersion;
        public float DisplayRank => 20;

        public int GetMaxThreads(Parameters parameters) {
            return 1;
        }

        public void LoadData(IMatrixData mdata, Parameters param, ref IMatrixData[] supplTables, ref IDocumentData[] documents, ProcessInfo processInfo) {
            // Several files may be chosen; their kept reactions are appended in file order.
            string[] filename = param.GetParam<string[]>("SBML File").Value;

            List<string> uniprot = new List<string>();
            List<string> proteinNames = new List<string>();
            List<string> chebiEducts = new List<string>();
            List<string> namesEducts = new List<string>();
            List<string> chebiProducts = new List<string>();
            List<string> namesProducts = new List<string>();

            foreach (string file in filename) {
                SbmlParser sbmlParser = new SbmlParser(file);
                SbmlModel model = sbmlParser.Parse();
                // A file for which Parse returns null is skipped and adds no rows.
                if (model == null) {
                    continue;
                }
                foreach (SbmlReaction sbmlReaction in model.Reactions) {
                    // These buffers are created anew for each reaction, so IDs and names never
                    // carry over between reactions.
                    List<string> uniprotUnits = new List<string>();
                    List<string> namesUnits = new List<string>();
                    List<string> chebiProductsUnits = new List<string>();
                    List<string> namesEductsUnits = new List<string>();
                    List<string> namesProductsUnits = new List<string>();
                    List<string> chebiEductsUnits = new List<string>();
                    if (sbmlReaction.Modifiers != null) {
                        foreach (string modifier in sbmlReaction.Modifiers) {
                            // Each modifier ID is resolved through Id2SpeciesInd to its species.
                            // Modifiers supply protein names and UniProt IDs, while products and
                            // reactants supply species names and ChEBI IDs.
                            SbmlSpecies s = model.Species[model.Id2SpeciesInd[modifier]];
                            namesUnits.Add(s.Name);
                            foreach (string u in s.Uniprot) {
                                uniprotUnits.Add(u);
                            }
                        }
                    }
                    if (sbmlReaction.Products != null) {
                        foreach (string product in sbmlReaction.Products) {
                            SbmlSpecies s = model.Species[model.Id2SpeciesInd[product]];
                            namesProductsUnits.Add(s.Name);
                            foreach (string c in s.Chebi) {
                                chebiProductsUnits.Add(c);
                            }
                        }
                    }
                    if (sbmlReaction.Reactants != null) {
                        foreach (string educt in sbmlReaction.Reactants) {
                            SbmlSpecies species = model.Species[model.Id2SpeciesInd[educt]];
                            namesEductsUnits.Add(species.Name);
                            foreach (string c in species.Chebi) {
                                chebiEductsUnits.Add(c);
                            }
                        }
                    }
                    // Example: a reaction whose modifier has UniProt P1 and whose reactant has
                    // ChEBI C1, but whose products have no ChEBI IDs, is still kept. Its "Products
                    // chebi" cell is then built from an empty list. A reaction with no UniProt
                    // IDs, or with neither ChEBI list filled, adds no row.
                    if (uniprotUnits.Count > 0 && (chebiProductsUnits.Count > 0 || chebiEductsUnits.Count > 0)) {
                        uniprot.Add(StringUtils.Concat(";", uniprotUnits));
                        proteinNames.Add(StringUtils.Concat(";", namesUnits));
                        chebiEducts.Add(StringUtils.Concat(";", chebiEductsUnits));
                        namesEducts.Add(StringUtils.Concat(";", namesEductsUnits));
                        chebiProducts.Add(StringUtils.Concat(";", chebiProductsUnits));
                        namesProducts.Add(StringUtils.Concat(";", namesProductsUnits));
                    }
                }
            }
            // After Clear, Values, Quality and IsImputed are set to zero-column matrices with one
            // row per kept reaction. This makes the row count match the string columns added next.
            mdata.Clear();
            mdata.Values.Set(new double[uniprot.Count, 0]);
            mdata.Quality.Set(new double[uniprot.Count, 0]);
            mdata.IsImputed.Set(new bool[uniprot.Count, 0]);
            mdata.AddStringColumn("Uniprot", "", uniprot.ToArray());
            mdata.AddStringColumn("Protein names", "", proteinNames.ToArray());
            mdata.AddStringColumn("Educts chebi", "", chebiEducts.ToArray());
            mdata.AddStringColumn("Educts", "", namesEducts.ToArray());
            mdata.AddStringColumn("Products chebi", "", chebiProducts.ToArray());
            mdata.AddStringColumn("Products", "", namesProducts.ToArray());
        }

        public Parameters GetParameters(ref string errorString) {
            return new Parameters(new Parameter[] {
                new MultiFileParam("SBML File")
            });
        }
    }
}

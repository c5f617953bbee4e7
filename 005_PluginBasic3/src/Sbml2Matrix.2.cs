/*
 * Imports one or more SBML files as a matrix with one row per qualifying reaction and only text
 * columns. LoadData parses each chosen file and, for every reaction, gathers the names and Uniprot
 * ids of its modifiers and the names and ChEBI ids of its products and reactants. A reaction
 * becomes a row only when its modifiers carry at least one Uniprot id and its products or
 * reactants carry at least one ChEBI id. The six result lists are appended together per row, so
 * they stay equal in length and become the six string columns once the matrix is cleared.
 */
using System;
using System.Collections.Generic;
using BaseLibS.Api;
using BaseLibS.Graph;
using BaseLibS.Param;
using BaseLibS.Util;
using PerseusApi.Document;
using PerseusApi.Generic;
using PerseusApi.Matrix;
using PluginBase;
using Utils.Parsing.Sbml;

namespace PluginBasic3
{
    public class Sbml2Matrix : IMatrixUpload
    {
        public bool HasButton => true;

        public Bitmap2 DisplayImage => null;

        public string Description => "";

        public string[] HelpSupplTables => new string[0];

        public int NumSupplTables => 0;

        public string[] HelpDocuments => new string[0];

        public int NumDocuments => 0;

        public string Url => "http://docs.example/doku.php?id=perseus:bioinformatics:activities:MatrixUpload:Sbml2Matrix";

        public string Name => "SBML to matrix";

        /// <summary>
        /// Shown only when the advanced features build flag is set.
        /// </summary>
        public bool IsActive => Utils.BuildType.advancedPerseusFeatures;

        public float DisplayRank => 20;

        public int GetMaxThreads(Parameters parameters)
        {
            return 1;
        }

        public void LoadData(IMatrixData mdata, Parameters param, ref IMatrixData[] supplTables, ref IDocumentData[] documents,
            ProcessInfo processInfo)
        {
            // Holds the paths picked in the MultiFileParam built by GetParameters.
            var fnames = param.GetParam<string[]>("SBML File").Value;

            var uniprot = new List<string>();
            var proteinNamesList = new List<string>();
            var educts = new List<string>();
            var productNamesList = new List<string>();
            var products = new List<string>();
            var eductNamesList = new List<string>();

            foreach (var fname in fnames)
            {
                var parser = new SbmlParser(fname);
                SbmlModel model = parser.Parse();
                // A file whose parse yields no model is skipped and adds no rows.
                if (model == null)
                {
                    continue;
                }
                foreach (var r in model.Reactions)
                {
                    // Per-reaction buffers, each joined with ';' into one cell if the reaction is
                    // kept.
                    var prots = new List<string>();
                    var proteinNames = new List<string>();
                    var educ = new List<string>();
                    var productNames = new List<string>();
                    var prod = new List<string>();
                    var educNames = new List<string>();
                    if (r.Modifiers != null)
                    {
                        foreach (var mod in r.Modifiers)
                        {
                            // Modifier ids are resolved to species through Id2SpeciesInd; a
                            // species may contribute several Uniprot ids, and all of them are
                            // collected.
                            SbmlSpecies s = model.Species[model.Id2SpeciesInd[mod]];
                            proteinNames.Add(s.Name);
                            foreach (var u in s.Uniprot)
                            {
                                prots.Add(u);
                            }
                        }
                    }
                    if (r.Products != null)
                    {
                        foreach (var pr in r.Products)
                        {
                            SbmlSpecies s = model.Species[model.Id2SpeciesInd[pr]];
                            productNames.Add(s.Name);
                            foreach (var c in s.Chebi)
                            {
                                prod.Add(c);
                            }
                        }
                    }
                    if (r.Reactants != null)
                    {
                        foreach (var re in r.Reactants)
                        {
                            SbmlSpecies s = model.Species[model.Id2SpeciesInd[re]];
                            educNames.Add(s.Name);
                            foreach (var c in s.Chebi)
                            {
                                educ.Add(c);
                            }
                        }
                    }
                    // A modifier without Uniprot ids does not count even if it has a name; a
                    // reaction with one such id and a reactant ChEBI id but no products is kept
                    // with an empty Products chebi cell.
                    if (prots.Count > 0 && (prod.Count > 0 || educ.Count>0))
                    {
                        // Two ids a and b become the single cell "a;b".
                        uniprot.Add(StringUtils.Concat(";", prots));
                        proteinNamesList.Add(StringUtils.Concat(";", proteinNames));
                        educts.Add(StringUtils.Concat(";", educ));
                        eductNamesList.Add(StringUtils.Concat(";", educNames));
                        products.Add(StringUtils.Concat(";", prod));
                        productNamesList.Add(StringUtils.Concat(";", productNames));
                    }
                }
            }
            // Clear drops the previous content; values, quality and imputation become zero-column
            // matrices with the row count, so the string columns below have rows to attach to.
            mdata.Clear();
            mdata.Values.Set(new double[uniprot.Count, 0]);
            mdata.Quality.Set(new double[uniprot.Count, 0]);
            mdata.IsImputed.Set(new bool[uniprot.Count, 0]);
            mdata.AddStringColumn("Uniprot", "", uniprot.ToArray());
            mdata.AddStringColumn("Protein names", "", proteinNamesList.ToArray());
            mdata.AddStringColumn("Educts chebi", "", educts.ToArray());
            mdata.AddStringColumn("Educts", "", eductNamesList.ToArray());
            mdata.AddStringColumn("Products chebi", "", products.ToArray());
            mdata.AddStringColumn("Products", "", productNamesList.ToArray());
        }

        /// <summary>
        /// The parameter name must match the one LoadData reads.
        /// </summary>
        public Parameters GetParameters(ref string errorString)
        {
            return new Parameters(new Parameter[] {
                new MultiFileParam("SBML File") } );
        }
    }
}

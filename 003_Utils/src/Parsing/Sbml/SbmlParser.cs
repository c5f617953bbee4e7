using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace Utils.Parsing.Sbml {
	/// <summary>
	/// Reads the model of an SBML file: its species (id, name, and the UniProt and ChEBI ids of the
	/// annotation's resource links) and its reactions (species ids of reactants, products and
	/// modifiers). Elements are matched by local name, so any SBML level and version is read.
	/// </summary>
	public class SbmlParser {
		private readonly string filename;

		public SbmlParser(string filename) {
			this.filename = filename;
		}

		/// <summary>
		/// The model of the file, or null when the file is no well-formed XML or holds no model
		/// element.
		/// </summary>
		public SbmlModel Parse() {
			XDocument doc;
			try {
				doc = XDocument.Load(filename);
			} catch (XmlException) {
				return null;
			}
			XElement model = doc.Descendants().FirstOrDefault(e => e.Name.LocalName == "model");
			if (model == null) {
				return null;
			}
			SbmlModel result = new SbmlModel();
			foreach (XElement s in Children(model, "listOfSpecies", "species")) {
				string id = (string) s.Attribute("id");
				List<string> uniprot = new List<string>();
				List<string> chebi = new List<string>();
				foreach (string resource in Resources(s)) {
					AddId(resource, uniprot, chebi);
				}
				result.Id2SpeciesInd[id] = result.Species.Count;
				result.Species.Add(new SbmlSpecies {
					Id = id, Name = (string) s.Attribute("name") ?? id, Uniprot = uniprot.Distinct().ToArray(),
					Chebi = chebi.Distinct().ToArray()
				});
			}
			foreach (XElement r in Children(model, "listOfReactions", "reaction")) {
				result.Reactions.Add(new SbmlReaction {
					Id = (string) r.Attribute("id"), Name = (string) r.Attribute("name"),
					Reactants = SpeciesRefs(r, "listOfReactants"), Products = SpeciesRefs(r, "listOfProducts"),
					Modifiers = SpeciesRefs(r, "listOfModifiers")
				});
			}
			return result;
		}

		private static IEnumerable<XElement> Children(XElement parent, string listName, string name) {
			return parent.Elements().Where(e => e.Name.LocalName == listName).SelectMany(e => e.Elements())
				.Where(e => e.Name.LocalName == name);
		}

		/// <summary>
		/// The species ids of the references in the named list, or null when the reaction has no
		/// such list.
		/// </summary>
		private static string[] SpeciesRefs(XElement reaction, string listName) {
			XElement list = reaction.Elements().FirstOrDefault(e => e.Name.LocalName == listName);
			return list?.Elements().Select(e => (string) e.Attribute("species")).Where(s => s != null).ToArray();
		}

		/// <summary>
		/// The rdf:resource links anywhere in the species' annotation.
		/// </summary>
		private static IEnumerable<string> Resources(XElement species) {
			XElement annotation = species.Elements().FirstOrDefault(e => e.Name.LocalName == "annotation");
			if (annotation == null) {
				return new string[0];
			}
			return annotation.Descendants().SelectMany(e => e.Attributes()).Where(a => a.Name.LocalName == "resource")
				.Select(a => a.Value);
		}

		/// <summary>
		/// Takes the id of a UniProt or ChEBI link, in the identifiers.org form
		/// ("http://identifiers.org/uniprot/P12345", ".../chebi/CHEBI:15422") or the MIRIAM URN form
		/// ("urn:miriam:uniprot:P12345", "urn:miriam:obo.chebi:CHEBI%3A15422"). Other links are
		/// passed over.
		/// </summary>
		private static void AddId(string resource, List<string> uniprot, List<string> chebi) {
			string r = Uri.UnescapeDataString(resource.Trim());
			string lower = r.ToLowerInvariant();
			int ind = lower.IndexOf("uniprot", StringComparison.Ordinal);
			if (ind >= 0) {
				uniprot.Add(LastPart(r.Substring(ind + "uniprot".Length)));
				return;
			}
			ind = lower.IndexOf("chebi:", StringComparison.Ordinal);
			if (ind >= 0) {
				chebi.Add("CHEBI:" + LastPart(r.Substring(ind + "chebi:".Length)));
			}
		}

		private static string LastPart(string s) {
			return s.Split(new[] {'/', ':'}, StringSplitOptions.RemoveEmptyEntries).Last();
		}
	}
}

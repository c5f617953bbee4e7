/*
 * Finds and creates the program's data objects and plug-in activities by reflection, and supplies
 * the lookups the user interface groups them by. Activities are loaded once from the assemblies
 * matching pluginNames and cached; CreateActivity picks a cached prototype by name and data type
 * and returns a new instance of its class. Create makes empty data of a data type by searching the
 * loaded assemblies for a class with the mapped name, and caches a factory delegate for it. The
 * remaining methods give fill colours, ordered menu headings and the activities under each
 * heading, and start a second copy of the program.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using BaseLibS.Drawing;
using BaseLibS.Util;
using PerseusApi.Document;
using PerseusApi.Generic;
using PerseusApi.Image;
using PerseusApi.Matrix;
using PerseusApi.Network;
using PerseusApi.Sequence;
using PerseusLibS.Data;

namespace PerseusLibS{
	public static partial class PerseusConstants{
		/// <summary>File patterns of the plug-in assemblies beside the program.</summary>
		public static readonly string[] pluginNames = {"Perseus*.dll", "Plugin*.dll"};

		/// <summary>
		/// How new empty data of each type is made, found once by the class name among the loaded
		/// subclasses of InternalData.
		/// </summary>
		private static readonly Dictionary<DataType, Func<InternalData>> dataCreators =
			new Dictionary<DataType, Func<InternalData>>();

		/// <summary>
		/// Maps each data type to the simple class name Create searches for; a type missing here
		/// makes the indexer in Create throw KeyNotFoundException before any assembly is searched.
		/// </summary>
		private static readonly Dictionary<DataType, string> dataClassNames = new Dictionary<DataType, string>{
			{DataType.Matrix, "MatrixData"}, {DataType.Network, "NetworkData"}, {DataType.Image, "ImageData"},
			{DataType.Sequence, "SequenceData"}, {DataType.Document, "DocumentData"},
			{DataType.Annotation, "AnnotationData"}
		};

		/// <summary>
		/// Null until Activities is first read, then it holds the plug-in prototypes.
		/// </summary>
		private static IActivity[] activities;

		/// <summary>The active activities of the plug-in assemblies, loaded once.</summary>
		public static IActivity[] Activities{
			get{
				// The plug-in scan runs on the first read only; later reads return the cached
				// array.
				if (activities == null){
					activities = FileUtils.GetPlugins<IActivity>(pluginNames, true);
				}
				return activities;
			}
		}

		/// <summary>New empty data of the given type.</summary>
		public static InternalData Create(DataType type){
			// A cached factory skips the reflection search on every later call for the same type.
			if (dataCreators.TryGetValue(type, out Func<InternalData> f)){
				return f();
			}
			string name = dataClassNames[type];
			// The assembly of InternalData comes first, so a fitting class there wins over one of
			// the same name in another loaded assembly.
			foreach (Assembly a in new[]{typeof(InternalData).Assembly}.Concat(AppDomain.CurrentDomain.GetAssemblies())){
				Type[] types;
				try{
					types = a.GetTypes();
				} catch (ReflectionTypeLoadException e){
					// An assembly whose types cannot all be loaded still offers those that could;
					// the failed ones appear as nulls in Types and are dropped.
					types = e.Types.Where(t => t != null).ToArray();
				}
				// The class must match the name exactly, be concrete, derive from InternalData and
				// have a public parameterless constructor, which Activator.CreateInstance needs.
				Type t1 = types.FirstOrDefault(t => t.Name == name && !t.IsAbstract &&
					typeof(InternalData).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null);
				if (t1 != null){
					// The found type is captured in the delegate, so later calls create instances
					// without searching.
					dataCreators[type] = () => (InternalData) Activator.CreateInstance(t1);
					return dataCreators[type]();
				}
			}
			// Reached when no loaded assembly holds a fitting class; nothing is cached, so the
			// next call searches again.
			throw new ArgumentException("There is no data class for " + type + ".");
		}

		/// <summary>Whether an activity serves the given data type.</summary>
		internal static bool IsOfDataType(IActivity activity, DataType type){
			// Maps a data type to the interface its activities implement; Annotation and any other
			// type match no activity.
			switch (type){
				case DataType.Matrix: return activity is IMatrixActivity;
				case DataType.Network: return activity is INetworkActivity;
				case DataType.Image: return activity is IImageActivity;
				case DataType.Sequence: return activity is ISequenceActivity;
				case DataType.Document: return activity is IDocumentActivity;
				default: return false;
			}
		}

		private static T CreateActivity<T>(string name, DataType? type) where T : class, IActivity{
			// Takes the first cached prototype of type T with exactly this name that, when a data
			// type is given, serves it; a null type skips the data type check.
			T a = Activities.OfType<T>().FirstOrDefault(x => x.Name == name && (type == null || IsOfDataType(x, type.Value)));
			if (a == null){
				throw new ArgumentException("There is no " + typeof(T).Name + " named " + name + ".");
			}
			// A new instance of the prototype's class is returned, not the cached prototype
			// itself; the class needs a public parameterless constructor or Activator throws.
			return (T) Activator.CreateInstance(a.GetType());
		}

		/// <summary>
		/// The typed wrappers only fix T; each throws ArgumentException from CreateActivity when
		/// nothing matches.
		/// </summary>
		public static IUpload CreateUpload(string name, DataType type) => CreateActivity<IUpload>(name, type);
		public static IProcessing CreateProcessing(string name, DataType type) => CreateActivity<IProcessing>(name, type);
		public static IAnalysis CreateAnalysis(string name, DataType type) => CreateActivity<IAnalysis>(name, type);

		public static IMultiProcessing CreateMultiProcessing(string name, DataType type) =>
			CreateActivity<IMultiProcessing>(name, type);

		public static IExport CreateExport(string name, DataType type) => CreateActivity<IExport>(name, type);
		public static IFromMatrix CreateFromMatrix(string name, DataType type) => CreateActivity<IFromMatrix>(name, type);
		public static IToMatrix CreateToMatrix(string name, DataType type) => CreateActivity<IToMatrix>(name, type);

		public static IMergeWithMatrix CreateMergeWithMatrix(string name, DataType type) =>
			CreateActivity<IMergeWithMatrix>(name, type);

		/// <summary>
		/// Visualizations are looked up by name alone, whatever the data type.
		/// </summary>
		public static IVisualization CreateVisualization(string name) => CreateActivity<IVisualization>(name, null);

		/// <summary>The colour of the nodes and tabs of data of the given type.</summary>
		public static Color2 GetFillColor(DataType type){
			// Each data type has a fixed opaque colour; types without a case, such as Annotation,
			// get the default.
			switch (type){
				case DataType.Matrix: return Color2.FromArgb(255, 198, 217, 241);
				case DataType.Network: return Color2.FromArgb(255, 216, 228, 188);
				case DataType.Image: return Color2.FromArgb(255, 230, 224, 236);
				case DataType.Sequence: return Color2.FromArgb(255, 253, 233, 217);
				case DataType.Document: return Color2.FromArgb(255, 242, 242, 242);
				default: return Color2.FromArgb(255, 255, 255, 204);
			}
		}

		/// <summary>
		/// The distinct headings of the activities: first those listed in the heading file beside
		/// the program (one a line), then the others alphabetically.
		/// </summary>
		public static string[] GetAllHeadings(IEnumerable<IActivityWithHeading> activities, string headingFile){
			// Each heading is taken once; null or empty headings are left out, as those activities
			// are listed by GetActivitiesWithoutHeading.
			List<string> all = activities.Select(a => a.Heading).Where(h => !string.IsNullOrEmpty(h)).Distinct().ToList();
			List<string> result = new List<string>();
			// Leading slashes are trimmed because Path.Combine returns a rooted second part as it
			// stands; "/headings.txt" thus still resolves inside the program folder.
			string path = Path.Combine(ProgramFolder, headingFile.TrimStart('/', '\\'));
			if (File.Exists(path)){
				foreach (string line in File.ReadAllLines(path)){
					string h = line.Trim();
					// Lines naming no known heading, or repeating one, are skipped, so the file
					// only orders headings and cannot add any.
					if (all.Contains(h) && !result.Contains(h)){
						result.Add(h);
					}
				}
			}
			// Headings the file does not list follow in ordinal order; e.g. a file listing B, with
			// headings A, B and C, gives B, A, C.
			result.AddRange(all.Where(h => !result.Contains(h)).OrderBy(h => h, StringComparer.Ordinal));
			return result.ToArray();
		}

		public static IActivity[] GetActivitiesByHeading(string heading, IEnumerable<IActivityWithHeading> activities){
			// OrderBy is stable, so activities with equal DisplayRank keep their input order.
			return activities.Where(a => a.Heading == heading).OrderBy(a => a.DisplayRank).ToArray<IActivity>();
		}

		public static IActivity[] GetActivitiesWithoutHeading(IEnumerable<IActivityWithHeading> activities){
			return activities.Where(a => string.IsNullOrEmpty(a.Heading)).OrderBy(a => a.DisplayRank).ToArray<IActivity>();
		}

		/// <summary>
		/// The folder of the entry assembly, or of this library when there is no entry assembly.
		/// </summary>
		private static string ProgramFolder =>
			Path.GetDirectoryName((Assembly.GetEntryAssembly() ?? typeof(PerseusConstants).Assembly).Location);

		/// <summary>Starts this program once more, through mono under Unix.</summary>
		public static void StartNewInstance(){
			string exe = (Assembly.GetEntryAssembly() ?? typeof(PerseusConstants).Assembly).Location;
			// Under Unix or MacOSX the assembly is run by mono with its path in quotes, so a path
			// with spaces stays one argument.
			bool unix = Environment.OSVersion.Platform == PlatformID.Unix ||
				Environment.OSVersion.Platform == PlatformID.MacOSX;
			ProcessStartInfo psi = unix ? new ProcessStartInfo("mono", "\"" + exe + "\"") : new ProcessStartInfo(exe);
			// With UseShellExecute false the file is started as a process directly, not through
			// the shell.
			psi.UseShellExecute = false;
			// The new process is not waited for; this one keeps running.
			Process.Start(psi);
		}
	}
}

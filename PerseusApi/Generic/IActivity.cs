using BaseLibS.Graph;
using BaseLibS.Param;

namespace PerseusApi.Generic{
	/// <summary>Every plug-in activity: what the ribbon shows of it.</summary>
	public interface IActivity{
		string Name{ get; }
		string Description{ get; }
		Bitmap2 DisplayImage{ get; }
		bool HasButton{ get; }
		bool IsActive{ get; }
		float DisplayRank{ get; }
		string Url{ get; }
		int GetMaxThreads(Parameters parameters);
	}

	/// <summary>Activities that the ribbon groups under a heading (null or empty: "Misc.").</summary>
	public interface IActivityWithHeading : IActivity{
		string Heading{ get; }
	}

	/// <summary>Activities that give new data and may give supplementary tables and documents.</summary>
	public interface IDataActivity : IActivity{
		string[] HelpSupplTables{ get; }
		int NumSupplTables{ get; }
		string[] HelpDocuments{ get; }
		int NumDocuments{ get; }
	}

	public interface IUpload : IDataActivity{
		Parameters GetParameters(ref string errorString);
	}

	public interface IProcessing : IDataActivity, IActivityWithHeading{
		string HelpOutput{ get; }
	}

	public interface IAnalysis : IActivityWithHeading{
	}

	public interface IMultiProcessing : IDataActivity, IActivityWithHeading{
		string HelpOutput{ get; }
		int MinNumInput{ get; }
		int MaxNumInput{ get; }
		string GetInputName(int index);
	}

	public interface IExport : IActivity{
	}

	public interface IFromMatrix : IProcessing{
	}

	public interface IToMatrix : IProcessing{
	}

	public interface IMergeWithMatrix : IProcessing{
	}

	/// <summary>Views over several data nodes (advanced build).</summary>
	public interface IVisualization : IActivityWithHeading{
		Parameters GetParameters(IData[] inputData, ref string errorString);
		IData CreateVisualization(IData[] inputData, Parameters parameters, ProcessInfo processInfo);
	}
}

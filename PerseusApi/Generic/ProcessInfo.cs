using System;
using System.Collections.Generic;

namespace PerseusApi.Generic{
	/// <summary>Run settings of an activity.</summary>
	public class Settings{
		public int Nthreads{ get; set; } = 1;
	}

	/// <summary>
	/// Handed to an activity when it runs: it reports status and progress, and an error in
	/// ErrString, which stops the workflow and is shown to the user.
	/// </summary>
	public class ProcessInfo{
		public Settings Settings{ get; }
		public Action<string> Status{ get; }
		public Action<int> Progress{ get; }
		public int NumThreads{ get; }
		public string ErrString{ get; set; }
		public List<BaseLibS.Util.ThreadDistributor> threadDistributors = new List<BaseLibS.Util.ThreadDistributor>();

		public ProcessInfo(Settings settings, Action<string> status, Action<int> progress, int numThreads){
			Settings = settings;
			Status = status ?? (s => { });
			Progress = progress ?? (i => { });
			NumThreads = numThreads;
		}
	}
}

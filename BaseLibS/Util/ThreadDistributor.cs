using System;
using System.Threading;

namespace BaseLibS.Util {
	/// <summary>
	/// Runs calculation(i) for i = 0 .. nTasks - 1 on up to nThreads threads. Start returns when all
	/// tasks are done; the first exception thrown by a task is thrown from Start inside an
	/// AggregateException.
	/// </summary>
	public partial class ThreadDistributor {
		private readonly int nThreads;
		private readonly int nTasks;
		private readonly Action<int> calculation;
		private int next = -1;
		private Exception error;

		public ThreadDistributor(int nThreads, int nTasks, Action<int> calculation) {
			this.nThreads = Math.Max(1, Math.Min(nThreads, nTasks));
			this.nTasks = nTasks;
			this.calculation = calculation;
		}

		public void Start() {
			var threads = new Thread[nThreads];
			for (int i = 0; i < threads.Length; i++) {
				threads[i] = new Thread(Work);
				threads[i].Start();
			}
			foreach (Thread t in threads) {
				t.Join();
			}
			if (error != null) {
				throw new AggregateException(error);
			}
		}

		private void Work() {
			int i;
			while ((i = Interlocked.Increment(ref next)) < nTasks && error == null) {
				try {
					calculation(i);
				} catch (Exception e) {
					Interlocked.CompareExchange(ref error, e, null);
				}
			}
		}
	}
}

// temporary, replaced on merge: stands in for the workflow model's AddData until that branch is merged.
using System.Collections.Generic;
using PerseusLibS.Data;

namespace PerseusLibS.Workflow{
	public partial class PerseusWorkflowModel{
		private readonly Dictionary<int, IData2> dataRepository = new Dictionary<int, IData2>();

		public void AddData(IData2 data){
			data.Id = dataRepository.Count;
			dataRepository.Add(data.Id, data);
		}
	}
}

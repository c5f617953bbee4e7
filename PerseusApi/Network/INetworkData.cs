using PerseusApi.Generic;

namespace PerseusApi.Network{
	/// <summary>Network data.</summary>
	public interface INetworkData : IData{
	}

	public interface INetworkActivity : IActivity{
	}
}

using PerseusApi.Generic;

namespace PerseusApi.Sequence{
	/// <summary>Sequence data: one column per sequence.</summary>
	public interface ISequenceData : IDataWithAnnotationRows{
	}

	public interface ISequenceActivity : IActivity{
	}
}

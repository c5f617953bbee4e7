using PerseusApi.Generic;

namespace PerseusApi.Document{
	/// <summary>A text document that an activity gives beside its data.</summary>
	public interface IDocumentData : IDataWithAnnotationRows{
		string Text{ get; set; }
	}

	public interface IDocumentActivity : IActivity{
	}
}

using PerseusApi.Generic;

namespace PerseusApi.Image{
	/// <summary>Activities on images; the program puts them on the MRI tab.</summary>
	public interface IImageActivity : IActivity{
	}
}

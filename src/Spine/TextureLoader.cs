using System;

namespace Spine
{
	/// <summary>
	/// Implement this interface for to provide a custom texture loader to use with AtlasAttachmentLoader.
	/// </summary>
	public interface TextureLoader
	{
		/// <summary>
		/// Called after the atlas has been loaded and before it is attached to a <see cref="Spine.Unity.SkeletonDataAsset"/>.</summary>
		void Load (AtlasPage page, String path);

		/// <summary>
		/// Called when the page is unloaded from memory. It is up to the implemting class to decide what to do/>.</summary>
		void Unload (System.Object texture);
	}
}

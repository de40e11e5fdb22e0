/*
 * Declares the factory that builds each kind of Spine skin attachment from a skin and name;
 * bounding boxes take no image path.
 */
using System;

namespace Spine {
	public interface AttachmentLoader {
		RegionAttachment NewRegionAttachment (Skin skin, string name, String path);
		MeshAttachment NewMeshAttachment (Skin skin, string name, String path);
		SkinnedMeshAttachment NewSkinnedMeshAttachment (Skin skin, string name, String path);
		BoundingBoxAttachment NewBoundingBoxAttachment (Skin skin, string name);
	}
}

/*
 * Stand-in for the Spine runtime's skin attachments (region, bounding box, and the meshes, which
 * this stand-in keeps but does not draw) and the loader that makes them over an atlas.
 */
using System;

namespace Spine {
	public abstract class Attachment {
		public string Name;
	}

	/// <summary>An atlas image centred on (X, Y) in its bone's space, turned by Rotation degrees.</summary>
	public class RegionAttachment : Attachment {
		public AtlasRegion Region;
		public float X, Y, Rotation, Width, Height;
	}

	public class MeshAttachment : Attachment {
	}

	public class SkinnedMeshAttachment : Attachment {
	}

	/// <summary>A polygon as x, y pairs in its bone's space.</summary>
	public class BoundingBoxAttachment : Attachment {
		public float[] Vertices;
	}

	public class AtlasAttachmentLoader : AttachmentLoader {
		Atlas atlas;

		public AtlasAttachmentLoader (Atlas atlas) {
			this.atlas = atlas;
		}

		public RegionAttachment NewRegionAttachment (Skin skin, string name, String path) {
			return new RegionAttachment { Name = name, Region = atlas.FindRegion(path) ?? throw new ArgumentException("No atlas region " + path) };
		}

		public MeshAttachment NewMeshAttachment (Skin skin, string name, String path) {
			return new MeshAttachment { Name = name };
		}

		public SkinnedMeshAttachment NewSkinnedMeshAttachment (Skin skin, string name, String path) {
			return new SkinnedMeshAttachment { Name = name };
		}

		public BoundingBoxAttachment NewBoundingBoxAttachment (Skin skin, string name) {
			return new BoundingBoxAttachment { Name = name };
		}
	}
}

/*
 * Lists the attachment kinds, matching the loader's four factory methods.
 */
namespace Spine {
	public enum AttachmentType {
		region, boundingbox, mesh, skinnedmesh
	}
}

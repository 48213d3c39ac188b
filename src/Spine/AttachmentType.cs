/*
 * Four attachment kinds with implicit values zero to three, starting at region.
 */
namespace Spine {
public enum AttachmentType {
	region, boundingbox, mesh, skinnedmesh
}
}

/*
 * A factory for Spine attachments, one method per attachment kind. Each takes the owning Skin and
 * a name, and each except the bounding-box method also takes a path.
 */
namespace Spine {
public interface AttachmentLoader {
	RegionAttachment NewRegionAttachment (Skin skin, string name, string path);

	MeshAttachment NewMeshAttachment (Skin skin, string name, string path);

	SkinnedMeshAttachment NewSkinnedMeshAttachment (Skin skin, string name, string path);

	BoundingBoxAttachment NewBoundingBoxAttachment (Skin skin, string name);
}
}

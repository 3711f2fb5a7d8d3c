/*
 * Declares how skeleton data obtains its attachments. An AttachmentLoader creates each attachment
 * kind for a given skin and name, and region and mesh attachments also receive a path for image
 * lookup. AttachmentType names these kinds. IHasRendererObject exposes a renderer-side object.
 */
namespace Spine
{
    public interface AttachmentLoader
    {
        RegionAttachment NewRegionAttachment(Skin skin, string name, string path);
        MeshAttachment NewMeshAttachment(Skin skin, string name, string path);
        BoundingBoxAttachment NewBoundingBoxAttachment(Skin skin, string name);
        PathAttachment NewPathAttachment(Skin skin, string name);
        PointAttachment NewPointAttachment(Skin skin, string name);
        ClippingAttachment NewClippingAttachment(Skin skin, string name);
    }

    public enum AttachmentType
    {
        Region,
        Boundingbox,
        Mesh,
        Linkedmesh,
        Path,
        Point,
        Clipping,
    }

    public interface IHasRendererObject
    {
        object RendererObject { get; }
    }
}

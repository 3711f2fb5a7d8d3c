// Stand-in for the Spine runtime (spine-csharp): the skeleton, event, atlas and attachment types that src/Spine names; no skeleton data, no renderer.
namespace Spine
{
    public class Skeleton
    {
    }

    public class Event
    {
    }

    public class AtlasPage
    {
    }

    public class Skin
    {
    }

    public class RegionAttachment
    {
    }

    public class MeshAttachment
    {
    }

    public class BoundingBoxAttachment
    {
    }

    public class PathAttachment
    {
    }

    public class PointAttachment
    {
    }

    public class ClippingAttachment
    {
    }
}

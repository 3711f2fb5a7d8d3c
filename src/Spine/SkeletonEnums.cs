/*
 * Skeleton slot blend modes and bone transform-inheritance flags.
 */
namespace Spine
{
    public enum BlendMode
    {
        Normal,
        Additive,
        Multiply,
        Screen,
    }

    [System.Flags]
    public enum TransformMode
    {
        Normal = 0,
        /// <summary>
        /// The value 7 includes the bits for NoRotationOrReflection (1) and NoScale (2).
        /// NoScaleOrReflection (6) also includes the NoScale bit.
        /// </summary>
        OnlyTranslation = 7,
        NoRotationOrReflection = 1,
        NoScale = 2,
        NoScaleOrReflection = 6,
    }
}

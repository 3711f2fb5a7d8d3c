/*
 * Declares the shared UI effect options: the area an effect covers, its image filter, how its
 * color is combined, and its blur strength, with None as the zero default where present.
 */
namespace Coffee.UIExtensions
{
    /// <summary>
    /// UIParticle common enum definitions.
    /// </summary>
    public enum EffectArea
    {
        RectTransform,
        Fit,
        Character,
    }

    public enum EffectMode
    {
        None,
        Grayscale,
        Sepia,
        Nega,
        Pixel,
    }

    public enum ColorMode
    {
        Multiply,
        Fill,
        Add,
        Subtract,
    }

    public enum BlurMode
    {
        None,
        FastBlur,
        MediumBlur,
        DetailBlur,
    }
}

/*
 * Lists shadow styles: none, Shadow, two outline variants, and Shadow3.
 */
namespace Coffee.UIExtensions
{
    public enum ShadowStyle
    {
        None,
        Shadow,
        Outline,
        Outline8,
        Shadow3,
    }
}

// Stand-in for Coffee UIEffect's ParameterTexture (Coffee.UIExtensions), the texture that packs effect parameters: the type only, no texture.
namespace Coffee.UIExtensions
{
    public class ParameterTexture
    {
    }
}

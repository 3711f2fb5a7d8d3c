namespace Coffee.UIExtensions
{
    /// <summary>
    /// Interface for scriptable materials.
    /// </summary>
    public interface IParameterTexture
    {
        /// <summary>
        /// Settable through the interface, unlike ptex, which is read-only.
        /// </summary>
        int parameterIndex { get; set; }
        ParameterTexture ptex { get; }
    }
}

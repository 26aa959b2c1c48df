namespace VelraTro.Security.Hardware.LorviTix.Abstractions
{
    /// <summary>
    /// The plug-in's serializer of device message bodies.
    /// </summary>
    public interface IContentSerializer : VelraTro.Security.IContentSerializer
    {
    }
}

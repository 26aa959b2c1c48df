namespace VelraTro.Security.Hardware.LorviTix.Abstractions
{
    /// <summary>
    /// The plug-in's binder factory for the parameters of its hardware services.
    /// </summary>
    public interface IModelBinderFactory : VelraTro.Security.IModelBinderFactory
    {
    }
}

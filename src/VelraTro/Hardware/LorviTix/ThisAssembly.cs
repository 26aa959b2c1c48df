/*
 * Empty marker type whose Assembly is used to find this plug-in's exported types.
 */
namespace VelraTro.Hardware.LorviTix
{
    internal class ThisAssembly
    {
    }
}

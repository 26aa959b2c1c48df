/*
 * An envelope whose params carry device registration details: product type and name, device id,
 * and a numeric sync time.
 */
using VelraTro.Model;
using VelraTro.Security.Model;

namespace VelraTro.Security.Hardware.LorviTix.Request
{
    public class RegisterDeviceRequest : BaseRequest<RegisterDevice>
    { }

    public class RegisterDevice : IHardwareEntity
    {
        public string ProdType { get; set; }

        public string ProdName { get; set; }

        public string DeviceId { get; set; }

        public long SyncTime { get; set; }
    }
}

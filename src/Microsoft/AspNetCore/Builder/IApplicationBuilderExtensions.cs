using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using VelraTro.Security.Hardware.LorviTix;

namespace Microsoft.AspNetCore.Builder
{
    public static class IApplicationBuilderExtensions
    {
        public static IApplicationBuilder UseLorviTix(this IApplicationBuilder builder)
        {
            // Every request under the "/lorvitix" path prefix is branched to the device socket
            // pipeline; other paths pass on untouched.
            return builder.Map("/lorvitix", DriverSocket.Map);
        }
    }
}

using VelraTro.Security.Model;
using Microsoft.AspNetCore.Http;
using System;
using System.Net.WebSockets;

namespace VelraTro.Security.Hardware.LorviTix
{
    /// <summary>
    /// 连接凭据
    /// </summary>
    public interface IWebSocketContext : IHardwareEntity
    {
        /// <summary>
        /// Travels with the socket so that code holding only this context can resolve services for
        /// the connected device.
        /// </summary>
        IServiceProvider ServiceProvider { get; set; }

        /// <summary>
        /// 连接凭据
        /// </summary>
        HttpContext HttpContext { get; set; }

        /// <summary>
        /// 链接
        /// </summary>
        string DeviceId { get; set; }

        /// <summary>
        /// 设备凭据
        /// </summary>
        WebSocket Socket { get; set; }
    }
}

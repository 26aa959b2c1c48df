/*
 * A mutable holder for one connection's socket, HTTP context, service provider and its registered
 * device id.
 */
using Microsoft.AspNetCore.Http;
using System;
using System.Net.WebSockets;

namespace VelraTro.Security.Hardware.LorviTix
{
	public class WebSocketContext : IWebSocketContext
	{
		public IServiceProvider ServiceProvider { get; set; }

		public HttpContext HttpContext { get; set; }

		public string DeviceId { get; set; }

		public WebSocket Socket { get; set; }
	}
}

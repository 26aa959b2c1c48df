/*
 * Runs a WebSocket endpoint for devices: each accepted connection is read in a loop, and every
 * text message is parsed as a JSON request and dispatched by its method name. A registerDevice
 * call stamps the connection with a device id, stores it in a shared list and publishes a change
 * event. getTimestamp and heartBeat are answered directly. Any other method from a registered
 * connection goes to the hardware service for that device's model, and its result is sent back.
 * Outgoing messages can also be pushed to a device by id through the same list, which is locked on
 * every access.
 */
using VelraTro.Security.Hardware.LorviTix.Request;
using VelraTro.Security.Hardware.LorviTix.Response;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace VelraTro.Security.Hardware.LorviTix
{
	internal static class DriverSocket
	{
		/// <summary>
		/// Live registered connections, looked up by device id when pushing; every read and write
		/// happens under a lock on the list itself.
		/// </summary>
		private static readonly List<IWebSocketContext> _list = new List<IWebSocketContext>();

		private static async Task Acceptor(HttpContext httpContext, Func<Task> next)
		{
			// Non-WebSocket requests return here without calling next, so later middleware does
			// not run for them.
			if (!httpContext.WebSockets.IsWebSocketRequest)
				return;

			var webSocket = await httpContext.WebSockets.AcceptWebSocketAsync();
			var context = new WebSocketContext
			{
				HttpContext = httpContext,
				Socket = webSocket,
				ServiceProvider = httpContext.RequestServices,
			};

			try
			{
				await RecvAsync(context, context.HttpContext.RequestAborted);
			}
			finally
			{
				// Runs even when receiving throws, for example when RequestAborted cancels the
				// read, so a dropped connection is still taken out of the list.
				lock (_list) _ = _list.RemoveAll(item => item == context);
			}
		}

		public static async Task<string> RecvAsync(IWebSocketContext context, CancellationToken cancellationToken = default)
		{
			var message = string.Empty;

			while (true)
			{
				var memoryStream = new MemoryStream();
				var arraySegment = new ArraySegment<byte>(new byte[8192]);
				// A fresh 8 KB buffer is used for each message; longer messages arrive as several
				// fragments that are appended below until EndOfMessage.
				var result = await context.Socket.ReceiveAsync(arraySegment, cancellationToken);

				// A Close frame ends the loop and with it the connection handling.
				if (result.MessageType == WebSocketMessageType.Close) break;

				memoryStream.Write(arraySegment.Array, arraySegment.Offset, result.Count - arraySegment.Offset);

				while (!result.EndOfMessage)
				{
					result = await context.Socket.ReceiveAsync(arraySegment, cancellationToken);
					memoryStream.Write(arraySegment.Array, arraySegment.Offset, result.Count - arraySegment.Offset);
				}
				_ = memoryStream.Seek(0, SeekOrigin.Begin);
				var streamReader = new StreamReader(memoryStream);
				var content = streamReader.ReadToEnd();

				streamReader.Dispose();
				memoryStream.Dispose();

				if (content.HasVal())
				{
					var request = JsonConvert.DeserializeObject<Request.DefaultRequest>(content);

					if (request.Method.Equals("registerDevice", StringComparison.OrdinalIgnoreCase))
					{
						var deviceRequest = JsonConvert.DeserializeObject<RegisterDeviceRequest>(content);

						if (deviceRequest.HasVal() && deviceRequest.Params.HasVal() && deviceRequest.Params.DeviceId.HasVal())
							context.DeviceId = deviceRequest.Params.DeviceId;

						lock (_list)
						{
							// Any earlier entry with the same DeviceId is dropped before adding,
							// so re-registering a device replaces its old connection.
							_ = _list.RemoveAll(item => item.DeviceId == context.DeviceId);
							_list.Add(context);
						}

						// The scope's IWebSocketContext is filled with this connection's values
						// and the scope's own provider before handlers run.
						using var scope = context.ServiceProvider.CreateScope();
						var socketContext = scope.ServiceProvider.GetService<IWebSocketContext>();
						socketContext.HttpContext = context.HttpContext;
						socketContext.Socket = context.Socket;
						socketContext.DeviceId = context.DeviceId;
						socketContext.ServiceProvider = scope.ServiceProvider;
						var capPublisher = scope.ServiceProvider.GetService<DotNetCore.CAP.ICapPublisher>();
#pragma warning disable CS0618 // 类型或成员已过时
						var deviceModel = await scope.ServiceProvider.GetService<IDeviceHandle>().GetDeviceModelAsync(socketContext.DeviceId);
#pragma warning restore CS0618 // 类型或成员已过时
						// The topic name embeds the device type: a type of Door gives
						// PushChangeDoorDriversByLorviTix, with the device id as the payload.
						await capPublisher.PublishAsync($"PushChange{deviceModel.DeviceType}DriversByLorviTix", socketContext.DeviceId, cancellationToken: cancellationToken);
					}
					else if (request.Method.Equals("getTimestamp", StringComparison.OrdinalIgnoreCase))
					{
						await ResponseAsync(context, new GetTimestampResponse { RequestId = request.RequestId }, cancellationToken);
					}
					else if (request.Method.Equals("heartBeat", StringComparison.OrdinalIgnoreCase))
					{
						await ResponseAsync(context, new DefaultResponse(request.Method) { RequestId = request.RequestId }, cancellationToken);
					}
					else if (context.DeviceId.IsEmpty()) { }
					else
					{
						using var scope = context.ServiceProvider.CreateScope();
						var socketContext = scope.ServiceProvider.GetService<IWebSocketContext>();
						socketContext.HttpContext = context.HttpContext;
						socketContext.Socket = context.Socket;
						socketContext.DeviceId = context.DeviceId;
						socketContext.ServiceProvider = scope.ServiceProvider;
#pragma warning disable CS0618 // 类型或成员已过时
						var deviceModel = await scope.ServiceProvider.GetService<IDeviceHandle>().GetDeviceModelAsync(socketContext.DeviceId, cancellationToken);
#pragma warning restore CS0618 // 类型或成员已过时
						var value = await scope.ServiceProvider.GetHardwareService(deviceModel).ExecuteAsync(request.Method, JsonConvert.SerializeObject(request.Params));

						// A bool result maps true to Result 0 with "Success" and false to -1 with
						// "Error". Any other non-empty value is returned in Params, and an empty
						// result gives -1 with "Error".
						if (value is bool success)
						{
							await ResponseAsync(context, new DefaultResponse(request.Method)
							{
								RequestId = request.RequestId,
								Result = success ? 0 : -1,
								ErrorMessage = success ? "Success" : "Error",
							}, cancellationToken);
						}
						else if (value.HasVal())
						{
							await ResponseAsync(context, new DefaultResponse<object>(request.Method)
							{
								RequestId = request.RequestId,
								Params = value
							}, cancellationToken);
						}
						else
						{
							await ResponseAsync(context, new DefaultResponse(request.Method)
							{
								RequestId = request.RequestId,
								Result = -1,
								ErrorMessage = "Error"
							}, cancellationToken);
						}
					}
				}
			}

			lock (_list) _ = _list.RemoveAll(item => item == context);

			return message;
		}

		public static Task ResponseAsync<TResponse>(IWebSocketContext context, TResponse response, CancellationToken cancellationToken = default)
			=> SendAsync(context, JsonConvert.SerializeObject(response), cancellationToken);

		public static Task SendAsync<TRequest>(string channel, TRequest request, CancellationToken cancellationToken = default)
		{
			IWebSocketContext context;
			// The device id match ignores case and takes the first entry. If no device is
			// connected, the message is dropped and an already completed task is returned.
			lock (_list) context = _list.FirstOrDefault(item => string.Equals(item.DeviceId, channel, StringComparison.OrdinalIgnoreCase));

			if (context.HasVal())
				return SendAsync(context, request, cancellationToken);

			return Task.CompletedTask;
		}

		public static Task SendAsync<TRequest>(IWebSocketContext context, TRequest request, CancellationToken cancellationToken = default)
			=> SendAsync(context, JsonConvert.SerializeObject(request), cancellationToken);

		internal static void Map(IApplicationBuilder app)
		{
			// UseWebSockets must come before Acceptor, since IsWebSocketRequest stays false
			// without it.
			_ = app.UseWebSockets();
			_ = app.Use(Acceptor);
		}

		private static async Task SendAsync(IWebSocketContext context, string message, CancellationToken cancellationToken = default)
		{
			var buffer = Encoding.UTF8.GetBytes(message);
			var arraySegment = new ArraySegment<byte>(buffer);

			// The whole UTF-8 payload goes out as one text frame, marked as the end of the
			// message.
			await context.Socket.SendAsync(arraySegment, WebSocketMessageType.Text, true, cancellationToken);
		}
	}
}

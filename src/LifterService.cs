/*
 * Serves lifter requests for this producer by forwarding them to the lifter handle and reshaping
 * the results. Login data becomes a response with formatted lease fields, and threshold settings
 * are passed straight through. The driver list comes back with each avatar path replaced by a
 * downloaded Base64 image. Driver-change notices are published on the CAP bus instead of being
 * handled here.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using DotNetCore.CAP;
using VelraTro.Security;
using VelraTro.Security.Hardware.LorviTix.Abstractions;
using VelraTro.Security.Hardware.LorviTix.Request;
using VelraTro.Security.Hardware.LorviTix.Response;
using VelraTro.Security.Model;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace VelraTro.Security.Hardware.LorviTix
{
    [HardwareProducer("LorviTix")]
    [HardwareVersion("1.3.0")]
    public class LifterService : LifterServiceBase
    {
        private readonly IServiceProvider _provider;
        private readonly ILogger _logger;
        /// <summary>
        /// Holds the same handle passed to the base constructor, for the lifter-specific calls
        /// below.
        /// </summary>
        private readonly ILifterHandle _handle;

        public LifterService(ILifterHandle handle, ILoggerFactory loggerFactory, IServiceProvider provider) : base(handle, loggerFactory)
        {
            _logger = loggerFactory.CreateLogger<LifterService>();
            _provider = provider;
            _handle = handle;
        }

        /// <summary>
        /// Looks up the lifter by HxzId. When the result passes HasVal, the response echoes the
        /// request's factory and fills both HxzId and RecordId from the stored channel. LeaseFlag
        /// is '1' only when both lease dates pass HasVal, otherwise '0'. Any other lookup result
        /// yields a Fail status with no data.
        /// </summary>
        public async Task<Result<LoginDataElevatorResponse>> GetAsync(LoginDataElevatorRequest request, CancellationToken cancellationToken = default)
        {
            var info = await _handle.GetAsync(request.HxzId, cancellationToken);
            if (info.HasVal())
            {
                return new Result<LoginDataElevatorResponse>
                {
                    Status = Status.Success,
                    Data = new LoginDataElevatorResponse
                    {
                        HxzFactory = request.HxzFactory,
                        HxzId = info.Channel,
                        RecordId = info.Channel,
                        LeaseStartDate = info.LeaseStartDate.HasVal() ? info.LeaseStartDate.ToString("yyyy-MM-dd") : null,
                        LeaseEndDate = info.LeaseEndDate.HasVal() ? info.LeaseEndDate.ToString("yyyy-MM-dd") : null,
                        LeaseFlag = info.LeaseStartDate.HasVal() && info.LeaseEndDate.HasVal() ? '1' : '0',
                        LeasePhone = info.LeasePhone,
                        StationPhone = info.StationPhone,
                        WorkPhone = info.WorkPhone
                    }
                };
            }
            return new Result<LoginDataElevatorResponse> { Status = Status.Fail };
        }

        /// <summary>
        /// Copies HxzId into Channel on the caller's own request object before forwarding, so
        /// Channel equals HxzId when the handle sees it, and the caller's object stays changed
        /// afterwards.
        /// </summary>
        public Task<bool> SetAsync(BaseDataElevatorRequest request, CancellationToken cancellationToken = default)
        {
            request.Channel = request.HxzId;
            return _handle.SetThresholdAsync(request, cancellationToken);
        }

        /// <summary>
        /// Downloads avatars one driver at a time. Drivers failing HasVal are skipped and not
        /// counted, so three drivers with one failing entry give PersonCount 2. A failed download
        /// throws and aborts the whole list.
        /// </summary>
        public async Task<GetDriver> GetDriversAsync(string channel, CancellationToken cancellationToken = default)
        {
            var persons = new List<Response.Person>();
            var drivers = await _handle.GetDriversAsync(channel, cancellationToken);
            foreach (var driver in drivers)
            {
                if (driver.HasVal())
                {
                    // Overwrites the path with the encoded image before conversion, so the
                    // conversion sees image data rather than the path.
                    driver.Avatar = await ImageBase64StringAsync(driver.Avatar);
                    persons.Add(driver.Convert<Response.Person>());
                }
            }

            return new GetDriver
            {
                PersonCount = persons.Count,
                Persons = persons
            };
        }

        public Task<IEnumerable<long>> RemoveDriverIdsAsync(string channel, CancellationToken cancellationToken = default)
        {
            return _handle.RemoveDriverIdsAsync(channel, cancellationToken);
        }

        public override async Task<bool> NotificationUpdateAsync(string channel, CancellationToken cancellationToken = default)
        {
            // The channel string itself is the message body, and true is returned once publishing
            // completes.
            var capPublisher = _provider.GetService<ICapPublisher>();
            // The topic name is "PushChangeLifterDriversByLorviTix".
            await capPublisher.PublishAsync(string.Format("PushChangeLifterDriversBy{0}", "LorviTix"), channel, cancellationToken: cancellationToken);
            return true;
        }

        protected override IModelBinderFactory GetModelBinderFactory() => _provider.GetService<Abstractions.IModelBinderFactory>();

        /// <summary>
        /// A non-empty body is Base64-encoded, an empty one gives an empty string, and a failed
        /// request throws after the "Image" client's retries.
        /// </summary>
        private async Task<string> ImageBase64StringAsync(string filePath)
        {
            var result = string.Empty;
            var httpFactory = _provider.GetService<IHttpClientFactory>();
            using (var httpClient = httpFactory.CreateClient("Image"))
            {
                var fileBytes = await httpClient.GetByteArrayAsync(filePath);
                if (fileBytes != null && fileBytes.Length > 0)
                {
                    result = System.Convert.ToBase64String(fileBytes);
                }
            }
            return result;
        }
    }
}

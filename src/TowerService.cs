/*
 * Adapts a LorviTix tower handle to the shared tower service models. It reads login data for an id
 * and maps it to a response, writes thresholds, lists drivers with their avatars inlined as
 * Base64, removes driver ids, and announces driver changes over CAP. Device calls go through the
 * injected handle. The HTTP client factory, CAP publisher and model binder factory are resolved
 * from the service provider on each call.
 */
using DotNetCore.CAP;
using VelraTro.Security.Hardware.LorviTix.Abstractions;
using VelraTro.Security.Hardware.LorviTix.Request;
using VelraTro.Security.Hardware.LorviTix.Response;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace VelraTro.Security.Hardware.LorviTix
{
    [HardwareProducer("LorviTix")]
    [HardwareVersion("1.3.0")]
    public class TowerService : TowerServiceBase
    {
        #region Private Field

        private readonly ITowerHandle _handle;
        private readonly IServiceProvider _provider;
        private readonly ILogger _logger;

        #endregion Private Field

        #region Ctor

        /// <summary>
        /// The same handle is passed to the base class and kept here for direct calls.
        /// </summary>
        public TowerService(ITowerHandle handle, ILoggerFactory loggerFactory, IServiceProvider provider) : base(handle, loggerFactory)
        {
            _logger = loggerFactory.CreateLogger<TowerService>();
            _provider = provider;
            _handle = handle;
        }

        #endregion Ctor

        #region Public API

        public async Task<Result<LoginDataCraneResponse>> GetAsync(LoginDataCraneRequest request, CancellationToken cancellationToken = default)
        {
            var basic = await _handle.GetAsync(request.HxzId, cancellationToken);
            // When HasVal rejects the handle's result, the method skips the mapping and returns
            // the Fail result below.
            if (basic.HasVal())
            {
                return new Result<LoginDataCraneResponse>
                {
                    Status = Status.Success,
                    Data = new LoginDataCraneResponse
                    {
                        HxzFactory = request.HxzFactory,
                        HxzId = basic.Channel,
                        RecordId = basic.Channel,
                        LeaseStartDate = basic.LeaseStartDate.HasVal() ? basic.LeaseStartDate.ToString("yyyy-MM-dd") : default,
                        LeaseEndDate = basic.LeaseEndDate.HasVal() ? basic.LeaseEndDate.ToString("yyyy-MM-dd") : default,
                        LeaseFlag = basic.LeaseStartDate.HasVal() && basic.LeaseEndDate.HasVal() ? '1' : '0',
                        LeasePhone = basic.LeasePhone,
                        StationPhone = basic.StationPhone,
                        WorkPhone = basic.WorkPhone
                    }
                };
            }

            // A failed result carries no Data.
            return new Result<LoginDataCraneResponse>
            {
                Status = Status.Fail
            };
        }

        public Task<bool> SetAsync(BaseDataCraneRequest request, CancellationToken cancellationToken = default)
        {
            // This mutates the caller's request, overwriting Channel with HxzId before ToThreshold
            // is called on it.
            request.Channel = request.HxzId;
            return _handle.SetThresholdAsync(request.ToThreshold(), cancellationToken);
        }

        /// <summary>
        /// GetService returns null when no IModelBinderFactory is registered.
        /// </summary>
        protected override IModelBinderFactory GetModelBinderFactory() => _provider.GetService<Abstractions.IModelBinderFactory>();

        public async Task<GetDriver> GetDriversAsync(string channel, CancellationToken cancellationToken = default)
        {
            var persons = new List<Person>();
            var drivers = await _handle.GetDriversAsync(channel, cancellationToken);

            foreach (var item in drivers)
            {
                // Entries rejected by HasVal are dropped, so they are not counted in PersonCount.
                if (!item.HasVal()) continue;

                // Avatar is overwritten with the Base64 image before conversion, so Person
                // receives image data rather than the path. Downloads run one at a time, in driver
                // order.
                item.Avatar = await ImageBase64StringAsync(item.Avatar, cancellationToken);

                persons.Add(item.Convert<Person>());
            }

            return new GetDriver
            {
                PersonCount = persons.Count,
                Persons = persons
            };
        }

        public Task<IEnumerable<long>> RemoveDriverIdsAsync(string channel, CancellationToken cancellationToken = default) => _handle.RemoveDriverIdsAsync(channel, cancellationToken);

        public override async Task<bool> NotificationUpdateAsync(string channel, CancellationToken cancellationToken = default)
        {
            // The topic name is "PushChangeTowerDriversByLorviTix". The publish result is not
            // checked; this method returns true unless publishing throws.
            await _provider.GetService<ICapPublisher>().PublishAsync(string.Format("PushChangeTowerDriversBy{0}", "LorviTix"), channel, cancellationToken: cancellationToken);
            return true;
        }

        #endregion Public API

        #region Private Method

        private async Task<string> ImageBase64StringAsync(string filePath, CancellationToken cancellationToken = default)
        {
            var result = string.Empty;
            var factory = _provider.GetService<IHttpClientFactory>();
            // Uses the named "Image" client, so a relative filePath resolves against whatever base
            // address that client is configured with.
            using (var client = factory.CreateClient("Image"))
            {
                // GetByteArrayAsync throws on a non-success status, and the exception propagates
                // out of GetDriversAsync.
                var bytes = await client.GetByteArrayAsync(filePath);
                // A null or empty body leaves the result as an empty string.
                if (null != bytes && 0 != bytes.Length)
                {
                    result = Convert.ToBase64String(bytes);
                }
            }
            return result;
        }

        #endregion Private Method
    }
}

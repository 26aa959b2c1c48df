/*
 * Receives LorviTix lifter messages over CAP and, where needed, converts each request into a
 * hardware entity. It then passes the entity with a data-type key to the lifter hardware service
 * resolved from the service provider. Each receive handler turns a false result into a
 * FailException, so the message fails instead of being dropped quietly. The driver-change handler
 * works the other way: it asks the service for removed driver IDs on a channel and pushes a
 * change-persons request to that channel over DriverSocket. All service calls go through the
 * private ExecuteAsync overloads, which resolve the service again on every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DotNetCore.CAP;
using VelraTro.Common;
using VelraTro.Security.Hardware.LorviTix.Request;
using VelraTro.Security.Model;
using VelraTro.Services;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace VelraTro.Security.Hardware.LorviTix.Subscriber
{
    /// <summary>
    /// Consumes LorviTix lifter messages from CAP and hands each one to the lifter hardware service
    /// chosen by device type and producer code.
    /// </summary>
    public class LifterSubscriberService : BaseSubscriberService, ILifterSubscriberService
    {
        private readonly ILogger _logger;
        private readonly IServiceProvider _provider;

        /// <summary>
        /// Data-type keys passed to the hardware service's ExecuteAsync, which uses them to choose
        /// how to handle the entity, so each must match a key that service expects.
        /// </summary>
        private const string SET = "Set";
        private const string IMAGE_LOG = "Image";
        private const string ALARM_LOG = "AlarmLog";
        private const string REALTIME = "Realtime";
        private const string WORK_LOG = "WorkLog";
        private const string DRIVER_CHECK_IN_LOG = "DriverCheckInLog";

        public LifterSubscriberService(ILogger<LifterSubscriberService> logger, IServiceProvider provider) : base(provider)
        {
            _logger = logger;
            _provider = provider;
        }

        [CapSubscribe("ReceiveLifterBaseByLorviTix")]
        public async Task ReceiveLifterBaseAsync(BaseDataElevatorRequest request, CancellationToken cancellationToken = default)
        {
            // The base-data request is passed as it is, without Convert, so it must itself be an
            // IHardwareEntity; the other handlers convert to a model type first.
            if (false == await ExecuteAsync(SET, request, default))
            {
                // Throwing here makes the CAP consumption of this message fail rather than
                // complete.
                throw new FailException("写入上报人货梯基础数据失败");
            }
        }

        [CapSubscribe("ReceiveLifterRealtimeByLorviTix")]
        public async Task ReceiveLifterRealtimeAsync(RealtimeDataElevatorRequest request, CancellationToken cancellationToken = default)
        {
            if (false == await ExecuteAsync(REALTIME, request.Convert<LifterItem>(), default))
            {
                throw new FailException("写入人货梯实时数据失败");
            }
        }

        [CapSubscribe("ReceiveLifterAlarmByLorviTix")]
        public async Task ReceiveLifterAlarmAsync(AlarmDataElevatorRequest request, CancellationToken cancellationToken = default)
        {
            if (false == await ExecuteAsync(ALARM_LOG, request.Convert<LifterAlarmLog>(), default))
            {
                throw new FailException("写入人货梯报警数据失败");
            }
        }

        [CapSubscribe("ReceiveLifterImageByLorviTix")]
        public async Task ReceiveLifterImageAsync(UpImageRequest request, CancellationToken cancellationToken = default)
        {
            if (false == await ExecuteAsync(IMAGE_LOG, request.Convert<LifterImageLog>(), default))
            {
                throw new FailException("写入人货梯报警状态变更数据失败");
            }
        }

        [CapSubscribe("ReceiveLifterWorkByLorviTix")]
        public async Task ReceiveWorkAsync(WorkDataElevatorRequest request, CancellationToken cancellationToken = default)
        {
            if (false == await ExecuteAsync(WORK_LOG, request.Convert<LifterWorkLog>(), default))
            {
                throw new FailException("写入人货梯工作循环数据失败");
            }
        }

        [CapSubscribe("ReceiveLifterDriverCheckInByLorviTix")]
        public async Task ReceiveDriverCheckInAsync(OperatorRecordRequest request, CancellationToken cancellationToken = default)
        {
            // The explicit type argument still binds to the bool-returning overload, because the
            // second argument is an entity and not a string.
            if (false == await ExecuteAsync<LifterDriverCheckInLog>(DRIVER_CHECK_IN_LOG, request.Convert<LifterDriverCheckInLog>(), default))
            {
                throw new FailException("写入人货梯司机打卡数据失败");
            }
        }

        [CapSubscribe("PushChangeLifterDriversByLorviTix")]
        public async Task PushChangeDriversByAsync(string channel, CancellationToken cancellationToken = default)
        {
            // The single type argument together with the string argument selects the overload that
            // takes a string value. If the service returns no value, the result is null, which
            // stands for no removed drivers.
            var driverIds = await ExecuteAsync<IEnumerable<long>>("RemoveDriverIds", channel, default) ?? [];

            // A request is sent even when there are no removed drivers, with an empty
            // RemovePersons list. Each long ID is sent as its string form, and RequestId comes
            // from RandomUtil converted to int.
            var value = new PushChangePersonsRequest
            {
                Method = "pushChangePersons",
                Params = new PushChangePersons
                {
                    RemovePersons = driverIds.Select(id => new BasePerson { PersonID = id.ToString() })
                },
                RequestId = RandomUtil.GetRandomNum(8).ToInt(),
            };

            // Sent on the same channel whose removed driver IDs were just fetched.
            await DriverSocket.SendAsync(channel, value, default);
        }

        private async Task<bool> ExecuteAsync<TModel>(string dataType, TModel model, CancellationToken cancellationToken = default)
            where TModel : IHardwareEntity
        {
            // The service result is converted with ChangeType<bool>, so a handler succeeds only
            // when that conversion yields true.
            return (await _provider.GetHardwareService(new DeviceModel { DeviceType = DeviceType.Lifter, ProducerCode = "LorviTix" }).ExecuteAsync(dataType, model, cancellationToken)).ChangeType<bool>();
        }

        private async Task<TResult> ExecuteAsync<TModel, TResult>(string dataType, TModel model, CancellationToken cancellationToken = default)
            where TModel : IHardwareEntity
        {
            // Starts from default(TResult), so a missing value gives null for reference types or
            // zero/false for value types instead of a failed cast.
            var result = default(TResult);
            var res = await _provider.GetHardwareService(new DeviceModel { DeviceType = DeviceType.Lifter, ProducerCode = "LorviTix" }).ExecuteAsync(dataType, model, cancellationToken);

            if (res.HasVal())
            {
                // This is a direct cast, not a conversion, so the returned value must already be a
                // TResult.
                result = (TResult)res;
            }

            return result;
        }

        private async Task<TResult> ExecuteAsync<TResult>(string dataType, string serializeValue, CancellationToken cancellationToken = default)
        {
            // Same as the overload above, but it sends a string value. For example,
            // PushChangeDriversByAsync passes the channel name with TResult IEnumerable<long>.
            var result = default(TResult);
            var res = await _provider.GetHardwareService(new DeviceModel { DeviceType = DeviceType.Lifter, ProducerCode = "LorviTix" }).ExecuteAsync(dataType, serializeValue, cancellationToken);

            if (res.HasVal())
            {
                result = (TResult)res;
            }

            return result;
        }
    }
}

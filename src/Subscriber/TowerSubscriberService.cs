/*
 * Turns CAP messages about LorviTix tower cranes into calls on the tower hardware service. Each
 * receive handler converts its payload to the matching model where needed and passes it, under one
 * of the data type names below, to the bool ExecuteAsync overload, which resolves the service for
 * the Tower device type and LorviTix producer code and converts the reply to bool. A false result
 * becomes a FailException, and CAP treats an exception from a subscriber as a failed consumption.
 * The push handler instead asks the service for removed driver IDs by channel and sends a
 * pushChangePersons request to that channel.
 */
using DotNetCore.CAP;
using VelraTro.Common;
using VelraTro.Security.Hardware.LorviTix;
using VelraTro.Security.Hardware.LorviTix.Request;
using VelraTro.Security.Model;
using VelraTro.Services;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace VelraTro.Security.Hardware.LorviTix.Subscriber
{
    /// <summary>
    /// Receives tower crane reports from CAP and hands each one to the LorviTix tower hardware service
    /// under a fixed data type name.
    /// </summary>
    public class TowerSubscriberService : BaseSubscriberService, ITowerSubscriberService
    {
        private readonly ILogger _logger;
        /// <summary>
        /// Used to resolve the hardware service on every call; the same provider is also handed to
        /// the base class.
        /// </summary>
        private readonly IServiceProvider _provider;

        /// <summary>
        /// Data type names passed as the first argument to the hardware service, one per kind of
        /// tower report handled here.
        /// </summary>
        private const string ALARM_STATUS_CHANGE_LOG = "AlarmStatusChangeLog";
        private const string ALARM_LOG = "AlarmLog";
        private const string REALTIME = "Realtime";
        private const string SET = "Set";
        private const string WORK_LOG = "WorkLog";
        private const string DRIVER_CHECK_IN_LOG = "DriverCheckInLog";

        public TowerSubscriberService(ILogger<TowerSubscriberService> logger,
            IServiceProvider provider) : base(provider)
        {
            _logger = logger;
            _provider = provider;
        }

        /// <summary>
        /// 接收上报塔吊基础数据
        /// </summary>
        /// <param name="request"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        [CapSubscribe("ReceiveTowerBaseByLorviTix", false)]
        public async Task ReceiveTowerBaseAsync(BaseDataCraneRequest request, CancellationToken cancellationToken = default)
        {
            // Base data is passed as received, with no conversion, under the Set data type; if the
            // converted reply is false the handler throws.
            if (!await ExecuteAsync(SET, request, cancellationToken)) throw new FailException("写入上报塔机基础数据失败");
        }

        /// <summary>
        /// 接收上报塔吊实时数据
        /// </summary>
        /// <returns></returns>
        [CapSubscribe("ReceiveTowerRealtimeByLorviTix", false)]
        public async Task ReceiveTowerRealtimeAsync(RealtimeDataCraneRequest request, CancellationToken cancellationToken = default)
        {
            // Realtime data goes through ToItem instead of Convert, so the model sent is whatever
            // ToItem builds from the request.
            if (!await ExecuteAsync(REALTIME, request.ToItem(), cancellationToken)) throw new FailException("写入塔吊实时数据失败");
        }

        /// <summary>
        /// 接收上报塔吊报警数据
        /// </summary>
        /// <returns></returns>
        [CapSubscribe("ReceiveTowerAlarmByLorviTix", false)]
        public async Task ReceiveTowerAlarmAsync(AlarmDataCraneRequest request, CancellationToken cancellationToken = default)
        {
            // Passed on as a TowerAlarmLog; the device number is already in Channel because the
            // request's HxzId setter writes it there.
            if (!await ExecuteAsync(ALARM_LOG, request.Convert<TowerAlarmLog>(), cancellationToken)) throw new FailException("写入塔吊报警数据失败");
        }

        /// <summary>
        /// 接收上报塔吊报警状态变更数据
        /// </summary>
        /// <param name="request"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        [CapSubscribe("ReceiveTowerAlarmStatusChangeByLorviTix", false)]
        public async Task ReceiveAlarmStatusChangeAsync(AlarmChangeDataCraneRequest request, CancellationToken cancellationToken = default)
        {
            // Same pattern as the alarm handler: the device number sent as HxzId already sits in
            // the inherited Channel.
            if (!await ExecuteAsync(ALARM_STATUS_CHANGE_LOG, request.Convert<TowerAlarmStatusChangeLog>(), cancellationToken)) throw new FailException("写入塔吊报警状态变更数据失败");
        }

        /// <summary>
        /// 接收上报塔吊工作循环数据
        /// </summary>
        /// <param name="request"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        [CapSubscribe("ReceiveTowerWorkByLorviTix", false)]
        public async Task ReceiveWorkAsync(WorkDataCraneRequest request, CancellationToken cancellationToken = default)
        {
            if (!await ExecuteAsync(WORK_LOG, request.Convert<TowerWorkLog>(), cancellationToken)) throw new FailException("写入塔吊工作循环数据失败");
        }

        /// <summary>
        /// 塔吊司机刷卡登录记录
        /// </summary>
        /// <param name="item"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        [CapSubscribe("ReceiveTowerDriverCheckInByLorviTix", false)]
        public async Task ReceiveDriverCheckInAsync(OperatorRecordRequest item, CancellationToken cancellationToken = default)
        {
            // The check-in record is converted to TowerDriverCheckInLog before it reaches the
            // hardware service.
            if (!await ExecuteAsync(DRIVER_CHECK_IN_LOG, item.Convert<TowerDriverCheckInLog>(), cancellationToken)) throw new FailException("写入塔吊司机打卡数据失败");
        }

        /// <summary>
        /// 发送修改后的司机信息列表，通过 LorviTixSocket
        /// </summary>
        /// <param name="channel"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        [CapSubscribe("PushChangeTowerDriversByLorviTix", false)]
        public async Task PushChangeDriversByAsync(string channel, CancellationToken cancellationToken = default)
        {
            // A null result from the hardware service stands for no removed drivers.
            var driverIds = await ExecuteAsync<IEnumerable<long>>("RemoveDriverIds", channel, cancellationToken) ?? [];
            // Only removals are pushed: each removed ID becomes a BasePerson whose PersonID is its
            // decimal string, and an empty ID list still produces and sends a request; RequestId
            // is random for each push.
            var request = new PushChangePersonsRequest()
            {
                Method = "pushChangePersons",
                Params = new PushChangePersons { RemovePersons = driverIds.Select(id => new BasePerson { PersonID = id.ToString() }) },
                RequestId = RandomUtil.GetRandomNum(8).ToInt()
            };
            // Sent to the same channel that the removed IDs were looked up for.
            await DriverSocket.SendAsync(channel, request, cancellationToken);
        }

        #region Private Method

        /// <summary>
        /// Serves every receive handler: looks up the LorviTix tower service, runs the data type
        /// against the model and turns the reply into the success flag.
        /// </summary>
        private async Task<bool> ExecuteAsync<TModel>(string dataType, TModel model, CancellationToken cancellationToken = default)
            where TModel : IHardwareEntity
        {
            // GetHardwareService is called on every invocation, keyed only by the Tower device
            // type and the LorviTix producer code.
            var hardware = _provider.GetHardwareService(new DeviceModel
            {
                DeviceType = DeviceType.Tower,
                ProducerCode = "LorviTix",
            });

            var data = await hardware.ExecuteAsync(dataType, model, cancellationToken);

            // ChangeType<bool> converts the untyped reply into the flag the handlers test.
            return data.ChangeType<bool>();
        }

        /// <summary>
        /// Same lookup as the bool overload, but returns the reply itself as TResult instead of
        /// converting it to bool.
        /// </summary>
        private async Task<TResult> ExecuteAsync<TModel, TResult>(string dataType, TModel model, CancellationToken cancellationToken = default)
            where TModel : IHardwareEntity
        {
            // Starts at default, so a reply that HasVal rejects yields null for reference types or
            // zero for value types.
            var result = default(TResult);

            var hardware = _provider.GetHardwareService(new DeviceModel
            {
                DeviceType = DeviceType.Tower,
                ProducerCode = "LorviTix",
            });

            var data = await hardware.ExecuteAsync(dataType, model, cancellationToken);

            if (data.HasVal())
            {
                // Cast straight to TResult with no conversion step, unlike the ChangeType call in
                // the bool overload.
                result = (TResult)data;
            }

            return result;
        }

        /// <summary>
        /// Takes a raw string in place of a model; the push handler uses it with the channel as the
        /// value and IEnumerable&lt;long&gt; as the result type.
        /// </summary>
        private async Task<TResult> ExecuteAsync<TResult>(string dataType, string serializeValue, CancellationToken cancellationToken = default)
        {
            var result = default(TResult);

            var hardware = _provider.GetHardwareService(new DeviceModel
            {
                DeviceType = DeviceType.Tower,
                ProducerCode = "LorviTix",
            });

            var data = await hardware.ExecuteAsync(dataType, serializeValue, cancellationToken);

            if (data.HasVal())
            {
                // For the push handler this yields the removed driver IDs; when the reply has no
                // value, null is returned and the caller replaces it with an empty list.
                result = (TResult)data;
            }

            return result;
        }

        #endregion
    }
}

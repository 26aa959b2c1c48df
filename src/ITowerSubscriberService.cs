using DotNetCore.CAP;
using VelraTro.Model;
using VelraTro.Security.Hardware.LorviTix.Request;
using VelraTro.Services;
using System.Threading;
using System.Threading.Tasks;

namespace VelraTro.Security.Hardware.LorviTix
{
    /// <summary>
    /// 塔吊订阅服务
    /// </summary>
    public interface ITowerSubscriberService : IBaseSubscriberService, IDependency, ICapSubscribe
    {
        /// <summary>
        /// 实时
        /// </summary>
        /// <param name="item"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task ReceiveTowerRealtimeAsync(RealtimeDataCraneRequest item, CancellationToken cancellationToken = default);

        /// <summary>
        /// 告警
        /// </summary>
        /// <param name="request"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task ReceiveTowerAlarmAsync(AlarmDataCraneRequest request, CancellationToken cancellationToken = default);

        /// <summary>
        /// 工作循环状态变化
        /// </summary>
        /// <param name="request"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task ReceiveAlarmStatusChangeAsync(AlarmChangeDataCraneRequest request, CancellationToken cancellationToken = default);

        /// <summary>
        /// 工作循环
        /// </summary>
        /// <param name="request"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task ReceiveWorkAsync(WorkDataCraneRequest request, CancellationToken cancellationToken = default);

        /// <summary>
        /// 身份识别同步
        /// </summary>
        /// <param name="request"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task ReceiveDriverCheckInAsync(OperatorRecordRequest request, CancellationToken cancellationToken = default);
    }
}

using DotNetCore.CAP;
using VelraTro.Model;
using VelraTro.Security.Hardware.LorviTix.Request;
using VelraTro.Services;
using System.Threading;
using System.Threading.Tasks;

namespace VelraTro.Security.Hardware.LorviTix
{
    /// <summary>
    /// 升降机订阅服务
    /// </summary>
    public interface ILifterSubscriberService : IBaseSubscriberService, IDependency, ICapSubscribe
    {
        /// <summary>
        /// 实时
        /// </summary>
        /// <param name="request"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task ReceiveLifterRealtimeAsync(RealtimeDataElevatorRequest request, CancellationToken cancellationToken = default);

        /// <summary>
        /// 告警
        /// </summary>
        /// <param name="request"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task ReceiveLifterAlarmAsync(AlarmDataElevatorRequest request, CancellationToken cancellationToken = default);

        /// <summary>
        /// 上传图片
        /// </summary>
        /// <param name="request"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task ReceiveLifterImageAsync(UpImageRequest request, CancellationToken cancellationToken = default);

        /// <summary>
        /// 工作状态
        /// </summary>
        /// <param name="request"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task ReceiveWorkAsync(WorkDataElevatorRequest request, CancellationToken cancellationToken = default);

        /// <summary>
        /// 身份识别同步
        /// </summary>
        /// <param name="request"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task ReceiveDriverCheckInAsync(OperatorRecordRequest request, CancellationToken cancellationToken = default);
    }
}

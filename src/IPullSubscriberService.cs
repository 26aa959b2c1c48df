using DotNetCore.CAP;
using VelraTro.Model;
using VelraTro.Security.Hardware.LorviTix.Request;
using VelraTro.Security.Model;
using VelraTro.Services;
using System.Threading;
using System.Threading.Tasks;

namespace VelraTro.Security.Hardware.LorviTix
{
    /// <summary>
    /// 拉取订阅服务
    /// </summary>
    public interface IPullSubscriberService : IBaseSubscriberService, IDependency, ICapSubscribe
    {
        /// <summary>
        /// 获取高处作业平台行程升降信息
        /// </summary>
        /// <param name="request"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task PullHighFormworkAsync(HighFormworkPullRequest request, CancellationToken cancellationToken = default);

        /// <summary>
        /// 获取高空作业平台传感器数据信息
        /// </summary>
        /// <param name="request"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task PullHighFormworkSensorAsync(PullDataRequest request, CancellationToken cancellationToken = default);

        /// <summary>
        /// 高处作业平台传感器校准
        /// </summary>
        /// <param name="item"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task PullHighFormworkSensorAsync(HighFormworkSensor item, CancellationToken cancellationToken = default);
    }
}

/*
 * Receives pushed tower crane and elevator data over anonymous POST endpoints and turns each call
 * into a JSON Result that echoes the endpoint's command name. Most endpoints go through the
 * generic ExecuteAsync<TRequest>, which checks the body and its appid/appsecret through
 * VerifyAsync and then publishes the request to a CAP topic. The two login endpoints instead
 * resolve a device-specific hardware service through the service provider and return that
 * service's result. OperatorRecord picks a tower or lifter topic from request.Type. The only state
 * is the injected publisher and provider, plus the two credential constants shared by every
 * endpoint.
 */
using DotNetCore.CAP;
using VelraTro.Security.Hardware.LorviTix.Request;
using VelraTro.Security.Hardware.LorviTix.Response;
using VelraTro.Security.Model;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace VelraTro.Security.Hardware.LorviTix.Controllers
{
    /// <summary>
    /// Every action path is appended to this prefix, so BaseDataCraneAsync answers POST
    /// zhgd/BaseDataCrane. With anonymous access, the appid/appsecret check in VerifyAsync is the
    /// only gate on a request.
    /// </summary>
    [Route("zhgd")]
    [ApiController]
    [AllowAnonymous]
    [Swagger.Hidden]
    public class LorviTixController : ControllerBase
    {
        /// <summary>
        /// Used by ExecuteAsync&lt;TRequest&gt; to hand verified requests to CAP subscribers
        /// instead of processing them inside the HTTP call.
        /// </summary>
        private readonly ICapPublisher _capPublisher;
        /// <summary>
        /// Used only to resolve the hardware service that handles the two login endpoints.
        /// </summary>
        private readonly IServiceProvider _provider;

        /// <summary>
        /// VerifyAsync compares request.AppId and request.AppSecret against these two values for
        /// every endpoint.
        /// </summary>
        private const string APP_ID = "YOUR_APP_ID";
        private const string APP_SECRET = "YOUR_APP_SECRET";

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="capPublisher"></param>
        /// <param name="provider"></param>
        public LorviTixController(ICapPublisher capPublisher, IServiceProvider provider)
        {
            _provider = provider;
            _capPublisher = capPublisher;
        }

        #region 塔吊数据同步接口

        /// <summary>
        /// 塔吊操作人员身份识别记录同步
        /// </summary>
        /// <param name="request"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        [HttpPost("LoginDataCrane")]
        public async Task<IActionResult> LoginDataCraneAsync(LoginDataCraneRequest request, CancellationToken cancellationToken = default)
        {
            string command = "LoginDataCrane";

            // Type 1 marks a crane login. Because && short-circuits, a request with any other Type
            // fails without running VerifyAsync.
            bool isValid = request.Type == 1 && await VerifyAsync(request);
            if (isValid)
            {
                // Asks the crane hardware service to run the "Get" data type. Its return value
                // must be a Result<LoginDataCraneResponse>, or the cast in ExecuteAsync<TModel,
                // TResult> throws. Exceptions here are not caught, so they are not turned into a
                // Fail result.
                Result<LoginDataCraneResponse> result = await ExecuteAsync<LoginDataCraneRequest, Result<LoginDataCraneResponse>>("Get", DeviceType.Tower, request, cancellationToken);
                // The hardware service is not told which endpoint called it, so the command name
                // is set here for the response to echo it.
                result.Command = command;
                return new JsonResult(result);
            }

            // Reached when Type is not 1 or the credentials do not match.
            return new JsonResult(new Result
            {
                Status = Status.Fail,
                Command = command,
            });
        }

        /// <summary>
        /// 塔吊设备基础数据同步
        /// </summary>
        /// <param name="request"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        [HttpPost("BaseDataCrane")]
        public Task<IActionResult> BaseDataCraneAsync(BaseDataCraneRequest request, CancellationToken cancellationToken = default)
            => ExecuteAsync<BaseDataCraneRequest>("ReceiveTowerBase", "BaseDataCrane", request, cancellationToken);

        /// <summary>
        /// 塔吊实时数据同步
        /// </summary>
        /// <param name="request"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        [HttpPost("RealtimeDataCrane")]
        public Task<IActionResult> RealtimeDataCraneAsync(RealtimeDataCraneRequest request, CancellationToken cancellationToken = default)
            => ExecuteAsync<RealtimeDataCraneRequest>("ReceiveTowerRealtime", "RealtimeDataCrane", request, cancellationToken);

        /// <summary>
        /// 塔吊工作循环数据同步
        /// </summary>
        /// <param name="request"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        [HttpPost("WorkDataCrane")]
        public Task<IActionResult> WorkDataCraneAsync(WorkDataCraneRequest request, CancellationToken cancellationToken = default)
            => ExecuteAsync<WorkDataCraneRequest>("ReceiveTowerWork", "WorkDataCrane", request, cancellationToken);

        /// <summary>
        /// 塔吊告警数据同步
        /// </summary>
        /// <param name="request"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        [HttpPost("AlarmDataCrane")]
        public Task<IActionResult> AlarmDataCraneAsync(AlarmDataCraneRequest request, CancellationToken cancellationToken = default)
            => ExecuteAsync<AlarmDataCraneRequest>("ReceiveTowerAlarm", "AlarmDataCrane", request, cancellationToken);

        /// <summary>
        /// 塔吊实时告警状态数据同步
        /// 工作录像时候发送
        /// </summary>
        /// <param name="request"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        [HttpPost("AlarmChangeDataCrane")]
        public Task<IActionResult> AlarmChangeDataCraneAsync(AlarmChangeDataCraneRequest request, CancellationToken cancellationToken = default)
            => ExecuteAsync<AlarmChangeDataCraneRequest>("ReceiveTowerAlarmStatusChange", "AlarmChangeDataCrane", request, cancellationToken);

        #endregion

        #region 升降机数据同步接口

        /// <summary>
        /// 升降机操作人员身份识别记录同步
        /// </summary>
        /// <param name="request"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        [HttpPost("LoginDataElevator")]
        public async Task<IActionResult> LoginDataElevatorAsync(LoginDataElevatorRequest request, CancellationToken cancellationToken = default)
        {
            string command = "LoginDataElevator";

            // Type 2 marks an elevator login, mirroring the crane check with 1. A wrong Type fails
            // before any credential check.
            bool isValid = request.Type == 2 && await VerifyAsync(request);
            if (isValid)
            {
                // Same flow as the crane login, but the service is resolved for DeviceType.Lifter
                // and must return a Result<LoginDataElevatorResponse>.
                Result<LoginDataElevatorResponse> result = await ExecuteAsync<LoginDataElevatorRequest, Result<LoginDataElevatorResponse>>("Get", DeviceType.Lifter, request, cancellationToken);
                result.Command = command;
                return new JsonResult(result);
            }

            return new JsonResult(new Result
            {
                Status = Status.Fail,
                Command = command,
            });
        }

        /// <summary>
        ///  升降机设备基础数据同步
        /// </summary>
        /// <param name="request"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        [HttpPost("BaseDataElevator")]
        public Task<IActionResult> BaseDataElevatorAsync(BaseDataElevatorRequest request, CancellationToken cancellationToken = default)
            => ExecuteAsync<BaseDataElevatorRequest>("ReceiveLifterBase", "BaseDataElevator", request, cancellationToken);

        /// <summary>
        /// 升降机实时数据同步
        /// </summary>
        /// <param name="request"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        [HttpPost("RealtimeDataElevator")]
        public Task<IActionResult> RealtimeDataElevatorAsync(RealtimeDataElevatorRequest request, CancellationToken cancellationToken = default)
            => ExecuteAsync<RealtimeDataElevatorRequest>("ReceiveLifterRealtime", "RealtimeDataElevator", request, cancellationToken);

        /// <summary>
        /// 升降机工作循环数据同步
        /// </summary>
        /// <param name="request"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        [HttpPost("WorkDataElevator")]
        public Task<IActionResult> WorkDataElevatorAsync(WorkDataElevatorRequest request, CancellationToken cancellationToken = default)
            => ExecuteAsync<WorkDataElevatorRequest>("ReceiveLifterWork", "WorkDataElevator", request, cancellationToken);

        /// <summary>
        /// 升降机告警数据同步
        /// </summary>
        /// <param name="request"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        [HttpPost("AlarmDataElevator")]
        public Task<IActionResult> AlarmDataElevatorAsync(AlarmDataElevatorRequest request, CancellationToken cancellationToken = default)
            => ExecuteAsync<AlarmDataElevatorRequest>("ReceiveLifterAlarm", "AlarmDataElevator", request, cancellationToken);

        /// <summary>
        /// 升降机运行抓拍照片同步
        /// </summary>
        /// <param name="request"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        [HttpPost("UpImage")]
        public Task<IActionResult> UpImageAsync(UpImageRequest request, CancellationToken cancellationToken = default)
            => ExecuteAsync<UpImageRequest>("ReceiveLifterImage", "UpImage", request, cancellationToken);

        #endregion

        #region 公共接口

        /// <summary>
        /// 操作人员考勤记录同步
        /// </summary>
        /// <param name="request"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        [HttpPost("OperatorRecord")]
        public Task<IActionResult> OperatorRecordAsync(OperatorRecordRequest request, CancellationToken cancellationToken = default)
        {
            string command = "OperatorRecord";

            // Type 1 publishes to the ReceiveTowerDriverCheckInByLorviTix topic and Type 2 to
            // ReceiveLifterDriverCheckInByLorviTix. Any other Type returns Fail at once without
            // checking credentials. Both branches share the same command name, so the response
            // does not show which device type was chosen.
            return request.Type == 1
                ? ExecuteAsync<OperatorRecordRequest>("ReceiveTowerDriverCheckIn", command, request, cancellationToken)
                : (request.Type == 2
                    ? ExecuteAsync<OperatorRecordRequest>("ReceiveLifterDriverCheckIn", command, request, cancellationToken)
                    : Task.FromResult((IActionResult)new JsonResult(new Result
                    {
                        Status = Status.Fail,
                        Command = command,
                    })));
        }

        #endregion

        #region 内部私有方法

        /// <summary>
        /// Selects the service implementation by pairing the device type with the provider name
        /// constant as ProducerCode, then forwards dataType and the model unchanged. The untyped
        /// result is cast to TResult, so a caller must request the type the service actually
        /// returns.
        /// </summary>
        private async Task<TResult> ExecuteAsync<TModel, TResult>(string dataType, DeviceType deviceType, TModel model, CancellationToken cancellationToken = default)
            where TModel : IHardwareEntity
        {
            return (TResult)await _provider.GetHardwareService(new DeviceModel
            {
                DeviceType = deviceType,
                ProducerCode = Constant.ProviderName,
            }).ExecuteAsync(dataType, model, cancellationToken);
        }

        /// <summary>
        /// 获取授权
        /// </summary>
        /// <typeparam name="TRequest"></typeparam>
        /// <param name="name"></param>
        /// <param name="command"></param>
        /// <param name="request"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        private async Task<IActionResult> ExecuteAsync<TRequest>(string name, string command, TRequest request, CancellationToken cancellationToken = default) where TRequest : ILorviTixRequest
        {
            // The request must pass HasVal() and carry matching credentials. VerifyAsync repeats
            // the HasVal() check, which also keeps its own callers covered.
            bool isValid = request.HasVal() && await VerifyAsync(request);
            if (isValid)
            {
                try
                {
                    // The topic is the passed name plus the suffix ByLorviTix. For example,
                    // "ReceiveTowerAlarm" is published as "ReceiveTowerAlarmByLorviTix", so
                    // renaming a name argument also changes which subscribers receive the message.
                    // The whole request, including appid and appsecret, becomes the message body.
                    await _capPublisher.PublishAsync($"{name}ByLorviTix", request, cancellationToken: cancellationToken);
                    // Success only means the message was handed to CAP without throwing.
                    // Subscriber processing happens later and does not affect this response.
                    return new JsonResult(new Result
                    {
                        Status = Status.Success,
                        Command = command,
                    });
                }
                catch (Exception)
                {
                    // Any exception from publishing becomes a Fail result with no detail,
                    // including an OperationCanceledException from the cancellation token. The
                    // caller still gets a JSON body, not an HTTP error status.
                    return new JsonResult(new Result
                    {
                        Status = Status.Fail,
                        Command = command,
                    });
                }
            }

            // Reached when the request has no value or its credentials do not match; it is the
            // same response as a publish failure.
            return new JsonResult(new Result
            {
                Status = Status.Fail,
                Command = command,
            });
        }

        /// <summary>
        /// 身份认证
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        private Task<bool> VerifyAsync(ILorviTixRequest request)
        {
            // Both fields must have values and equal the constants ignoring case, so an AppId that
            // differs from APP_ID only in letter case still passes. The check is synchronous and
            // wrapped in Task.FromResult so callers can await it the same way as the other
            // asynchronous steps.
            return Task.FromResult(request.HasVal() && request.AppId.HasVal() && request.AppSecret.HasVal()
                && request.AppId.Equals(APP_ID, StringComparison.OrdinalIgnoreCase) && request.AppSecret.Equals(APP_SECRET, StringComparison.OrdinalIgnoreCase));
        }

        #endregion
    }
}

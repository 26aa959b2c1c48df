/*
 * Pulls high-formwork sensor data from a remote HTTP API and hands it to the hardware layer
 * through CAP messages. A realtime pull loads sensor types and tablet names into two in-memory
 * lists, then fetches the project's sensors. For each sensor it publishes a data-pull message and
 * a write message. The data-pull handler fetches readings for one sensor since the request's
 * LatestTime and publishes a write message for each reading. The write handler stores each record
 * through the hardware service resolved from the service provider.
 */
using DotNetCore.CAP;
using VelraTro.Model;
using VelraTro.Security.Hardware.LorviTix.Request;
using VelraTro.Security.Hardware.LorviTix.Response;
using VelraTro.Security.Model;
using VelraTro.Services;
using VelraTro.Swagger;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Polly;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using static VelraTro.Security.Hardware.LorviTix.Response.BaseHighFormworkResponse<System.Collections.Generic.IEnumerable<VelraTro.Security.Hardware.LorviTix.Response.HighFormworkSensorResponse>>;

namespace VelraTro.Security.Hardware.LorviTix.Subscriber
{
    public class PullSubscriberService : BaseSubscriberService, IPullSubscriberService
    {
        private readonly ILogger _logger;
        private readonly IServiceProvider _provider;
        private readonly ICapPublisher _capPublisher;
        private readonly IHttpClientFactory _httpClientFactory;
        /// <summary>
        /// The {0} placeholder is filled with the action name in RequestAsync, so every endpoint
        /// shares this base address.
        /// </summary>
        private const string BASE_URL_FORMAT = @"http://cloud.monitor.example:8880/tools/ajax.ashx?action={0}";
        private const string APP_ID = @"YOUR_APP_ID";
        private const string APP_KEY = @"YOUR_APP_KEY";
        /// <summary>
        /// Lookup from type id to type name, refilled by GetTypesAsync and read by GetSensorsAsync
        /// to resolve a sensor's TypeId from its TypeName.
        /// </summary>
        private readonly IList<KeyValue<int, string>> _types;
        /// <summary>
        /// Lookup from tablet code to display name, refilled by GetTabletsAsync and read by
        /// GetName.
        /// </summary>
        private readonly IList<KeyValue<string, string>> _tablets;

        public PullSubscriberService(ILogger<PullSubscriberService> logger,
            ICapPublisher capPublisher,
            IServiceProvider provider,
            IHttpClientFactory httpClientFactory) : base(provider)
        {
            _logger = logger;
            _provider = provider;
            _capPublisher = capPublisher;
            _httpClientFactory = httpClientFactory;
            _types = new List<KeyValue<int, string>>();
            _tablets = new List<KeyValue<string, string>>();
        }

        /// <summary>
        /// Entry point of the realtime pull; the second CapSubscribe argument is false.
        /// </summary>
        [CapSubscribe(@"PullHighFormworkRealtimeByLorviTix", false)]
        public async Task PullHighFormworkAsync(HighFormworkPullRequest request, CancellationToken cancellationToken = default)
        {
            // Types and tablets must load before sensors, because GetSensorsAsync matches types
            // and GetName matches tablets against these lists; if either load fails, the lists
            // keep their earlier contents, which may be empty.
            await GetTypesAsync(cancellationToken);
            await GetTabletsAsync(cancellationToken);

            await GetSensorsAsync(request, cancellationToken);
        }

        /// <summary>
        /// Handles the per-sensor messages published by GetSensorsAsync and pulls that one
        /// channel's readings for a time window.
        /// </summary>
        [CapSubscribe(@"PullHighFormworkSensorByLorviTix", false)]
        public async Task PullHighFormworkSensorAsync(PullDataRequest request, CancellationToken cancellationToken = default)
        {
            // The window runs from the request's LatestTime to the local current time, both
            // formatted as "yyyy-MM-dd HH:mm:ss".
            var response = await RequestAsync<BaseHighFormworkResponse<IEnumerable<HighFormworkSingleSensorResponse>>>(@"custom_gzm_sensordata", new HighFormworkSingleSensorRequest
            {
                ProjectId = request.ProjectId,
                Code = request.Channel,
                StartTime = request.LatestTime.ToString(@"yyyy-MM-dd HH:mm:ss"),
                EndTime = DateTime.Now.ToString(@"yyyy-MM-dd HH:mm:ss"),
            }, cancellationToken);
            // A null response, an unsuccessful flag or no data publishes nothing, and the handler
            // completes without error.
            if (response.HasVal() && response.IsSuccessful && response.Data.HasVal())
            {
                foreach (var item in response.Data)
                {
                    // Readings are not written directly; each becomes a separate write message, so
                    // each record is stored on its own. TypeId and ChannelNo are left unset here.
                    await _capPublisher.PublishAsync(@"WriteHighFormworkSensorByLorviTix", new HighFormworkSensor
                    {
                        Channel = item.Code,
                        Name = this.GetName(item.Code),
                        NetAddress = item.NetAddress,
                        WarnValue = item.WarnValue,
                        AlarmValue = item.AlarmValue,
                        Value = item.DiffValue,
                        Voltage = item.Voltage,
                        ProviderName = @"LorviTix",
                        Producer = @"Example Instruments Co.",
                        Model = @"DY-GZM",
                        ProjectId = request.ProjectId,
                        DateTime = item.DateTime,
                    }, cancellationToken: cancellationToken);
                }
            }
        }

        /// <summary>
        /// Stores one sensor record; it shares its name with the data-pull handler and differs only
        /// in parameter type.
        /// </summary>
        [CapSubscribe(@"WriteHighFormworkSensorByLorviTix", false)]
        public async Task PullHighFormworkSensorAsync(HighFormworkSensor item, CancellationToken cancellationToken = default)
        {
            // Throwing on a false result makes CAP record this message as failed rather than
            // consumed.
            if (!await this.ExecuteAsync(@"WriteRealtime", item, cancellationToken))
            {
                throw new FailException(@"记录失败");
            }
        }

        #region Private

        /// <summary>
        /// Refreshes _types and also writes each type to the hardware store; the write results are
        /// not checked.
        /// </summary>
        private async Task GetTypesAsync(CancellationToken cancellationToken = default)
        {
            var response = await this.RequestAsync<BaseHighFormworkResponse<IEnumerable<HighFormworkSensorTypeResponse>>>(@"custom_gzm_sensortype", null, cancellationToken);
            if (response.HasVal() && response.IsSuccessful && response.Data.HasVal())
            {
                // Clearing happens only after a successful response, so a failed call leaves the
                // previous list in place.
                _types.Clear();
                foreach (var item in response.Data)
                {
                    _types.Add(new KeyValue<int, string>
                    {
                        Key = item.Id,
                        Value = item.Name,
                    });

                    await this.ExecuteAsync(@"WriteTypeAsync", new HighFormworkType
                    {
                        Id = item.Id,
                        Name = item.Name,
                        Unit = item.Unit,
                        Abbr = item.Abbr,
                        ProviderName = @"LorviTix",
                    }, cancellationToken);
                }
            }
        }

        /// <summary>
        /// Refreshes the code-to-name list used by GetName; unlike types, tablets are not written
        /// to the store.
        /// </summary>
        private async Task GetTabletsAsync(CancellationToken cancellationToken = default)
        {
            var response = await this.RequestAsync<BaseHighFormworkResponse<IEnumerable<HighFormworkSensorItemResponse>>>(@"custom_gzm_tablet", null, cancellationToken);
            if (response.HasVal() && response.IsSuccessful && response.Data.HasVal())
            {
                _tablets.Clear();
                foreach (var item in response.Data)
                {
                    _tablets.Add(new KeyValue<string, string>
                    {
                        Key = item.Code,
                        Value = item.Name,
                    });
                }
            }
        }

        /// <summary>
        /// Fetches every sensor of the project and fans out two messages per sensor.
        /// </summary>
        private async Task GetSensorsAsync(HighFormworkPullRequest request, CancellationToken cancellationToken = default)
        {
            var response = await this.RequestAsync<BaseHighFormworkResponse<IEnumerable<HighFormworkSensorResponse>>>(@"custom_gzm_sensor", new HighFormworkSensorRequest
            {
                ProjectId = request.ProjectId,
            }, cancellationToken);
            if (response.HasVal() && response.IsSuccessful && response.Data.HasVal())
            {
                foreach (var item in response.Data)
                {
                    // Matches by name, ignoring case, because the sensor response carries only a
                    // TypeName; with no match, type is null and TypeId becomes 0.
                    KeyValue<int, string> type = _types?.FirstOrDefault(t => t.HasVal() && t.Value.Equals(item.TypeName, StringComparison.OrdinalIgnoreCase));

                    // Queues a readings pull for this sensor that reuses the original request's
                    // LatestTime as the window start.
                    await _capPublisher.PublishAsync(@"PullHighFormworkSensorByLorviTix", new PullDataRequest
                    {
                        ProjectId = request.ProjectId,
                        Channel = item.Code,
                        LatestTime = request.LatestTime,
                    }, cancellationToken: cancellationToken);

                    // Also writes the sensor's current snapshot, including the channel label and
                    // type id that the readings handler does not set.
                    await _capPublisher.PublishAsync(@"WriteHighFormworkSensorByLorviTix", new HighFormworkSensor
                    {
                        Channel = item.Code,
                        Name = this.GetName(item.Code),
                        ChannelNo = this.GetChannelNo(item.Channel),
                        NetAddress = item.NetAddress,
                        TypeId = type.HasVal() ? type.Key : 0,
                        TypeName = item.TypeName,
                        WarnValue = item.WarnValue,
                        AlarmValue = item.AlarmValue,
                        Value = item.DiffValue,
                        Voltage = item.Voltage,
                        ProviderName = @"LorviTix",
                        Producer = @"Example Instruments Co.",
                        Model = @"DY-GZM",
                        ProjectId = request.ProjectId,
                        DateTime = item.DateTime,
                    }, cancellationToken: cancellationToken);
                }
            }
        }

        /// <summary>
        /// Maps the numeric channel to a label: 1 gives B, 2 gives C, and any other value, such as
        /// 0 or 3, gives A.
        /// </summary>
        private string GetChannelNo(int channelNo)
        {
            var letter = @"A";

            switch (channelNo)
            {
                case 1: letter = @"B"; break;
                case 2: letter = @"C"; break;
                default: letter = @"A"; break;
            }

            return $@"通道{letter}";
        }

        /// <summary>
        /// Looks up a tablet name by code, ignoring case; a null or empty code, or a code missing
        /// from _tablets, yields an empty string, and a found name is trimmed.
        /// </summary>
        private string GetName(string code)
        {
            string value = string.Empty;
            if (code.HasVal())
            {
                KeyValue<string, string> keyValue = _tablets?.FirstOrDefault(t => t.HasVal() && t.Key.Equals(code, StringComparison.OrdinalIgnoreCase));
                if (keyValue.HasVal())
                {
                    value = keyValue.Value;
                }
            }

            return value.HasVal() ? value.Trim() : string.Empty;
        }

        /// <summary>
        /// Resolves the hardware service for high-formwork devices under the LorviTix producer code
        /// and runs the named operation on the model.
        /// </summary>
        private async Task<bool> ExecuteAsync<TModel>(string dataType, TModel model, CancellationToken cancellationToken = default) where TModel : IHardwareEntity
        {
            var request = new DeviceModel
            {
                DeviceType = DeviceType.HighFormwork,
                ProducerCode = @"LorviTix",
            };
            // The service's result is converted to bool, and the write handler treats false as a
            // failure.
            return (await this._provider.GetHardwareService(request).ExecuteAsync(dataType, model, cancellationToken)).ChangeType<bool>();
        }

        /// <summary>
        /// Posts a JSON body chosen by action and deserializes the reply into TResponse; the HTTP
        /// status code is not checked.
        /// </summary>
        private async Task<TResponse> RequestAsync<TResponse>(string action, object request = null, CancellationToken cancellationToken = default)
        {
            using (var http = this._httpClientFactory.CreateClient(Constant.CONFIG_HTTP_NAME))
            {
                StringContent content = null;
                // Each case builds its own anonymous payload with the app credentials; if action
                // matches none of the cases, content stays null and the POST is sent with no body.
                switch (action)
                {
                    case Constant.LORVITIX_SENSORTYPE:
                        {
                            content = new StringContent(JsonConvert.SerializeObject(new
                            {
                                appid = APP_ID,
                                key = APP_KEY,
                                gzm_code = @"all",
                            }));
                        }
                        break;

                    case Constant.LORVITIX_TABLET:
                        {
                            content = new StringContent(JsonConvert.SerializeObject(new
                            {
                                appid = APP_ID,
                                key = APP_KEY,
                                gzm_code = @"all",
                            }));
                        }
                        break;

                    // Casts request to the sensor-list request; if a different type is passed,
                    // item is null and reading ProjectId throws.
                    case Constant.LORVITIX_SENSOR: // 模板列表
                        {
                            var item = request as HighFormworkSensorRequest;

                            content = new StringContent(JsonConvert.SerializeObject(new
                            {
                                appid = APP_ID,
                                key = APP_KEY,
                                gzm_code = @"all",
                                jqmb_code = item.ProjectId,
                            }));
                        }
                        break;

                    // Sends the sensor code together with the formatted start and end times built
                    // by PullHighFormworkSensorAsync.
                    case Constant.LORVITIX_SENSORDATA: // 单个传感器
                        {
                            var item = request as HighFormworkSingleSensorRequest;

                            content = new StringContent(JsonConvert.SerializeObject(new
                            {
                                appid = APP_ID,
                                key = APP_KEY,
                                sensor_code = item.Code,
                                begintime = item.StartTime,
                                endtime = item.EndTime,
                            }));
                        }
                        break;
                }
                // For example, the action custom_gzm_sensor replaces {0} in BASE_URL_FORMAT.
                var url = string.Format(BASE_URL_FORMAT, action);
                var response = await http.PostAsync(url, content, cancellationToken);
                var message = await response.Content.ReadAsStringAsync();

                // The body is deserialized as-is, so an error page or empty body either throws or
                // returns null, which callers handle through their HasVal checks.
                return JsonConvert.DeserializeObject<TResponse>(message);
            }
        }
        #endregion Private
    }
}

/*
 * Carries a tower crane alarm report plus app credentials; the serialized HxzId reads and writes
 * the inherited Channel, so the reporting device number is stored in the base log's channel.
 */
using VelraTro.Security.Model;
using Newtonsoft.Json;

namespace VelraTro.Security.Hardware.LorviTix.Request
{
    public class AlarmDataCraneRequest : TowerAlarmLog, ILorviTixRequest
    {
        /// <summary>
        /// 应用 id
        /// </summary>
        [JsonProperty("appid")]
        public string AppId { get; set; }

        /// <summary>
        /// 应用 secret
        /// </summary>
        [JsonProperty("appsecret")]
        public string AppSecret { get; set; }

        /// <summary>
        /// 上报设备编号
        /// </summary>
        [JsonProperty("HxzId")]
        public string HxzId { get => Channel; set => Channel = value; }
    }
}

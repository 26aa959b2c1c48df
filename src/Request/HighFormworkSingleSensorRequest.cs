/*
 * Narrows the time-ranged log request to one device through the code field, which is not marked
 * Required.
 */
using Newtonsoft.Json;

namespace VelraTro.Security.Hardware.LorviTix.Request
{
    public class HighFormworkSingleSensorRequest : HighFormworkOperateLogRequest
    {
        /// <summary>
        /// 超限设备编号
        /// </summary>
        [JsonProperty("code")]
        public string Code { get; set; }
    }
}

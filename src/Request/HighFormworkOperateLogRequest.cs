/*
 * Adds a required start and end time, kept as raw strings from stime and etime, to the inherited
 * project id.
 */
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace VelraTro.Security.Hardware.LorviTix.Request
{
    public class HighFormworkOperateLogRequest : HighFormworkSensorRequest
    {
        /// <summary>
        /// 开始时间
        /// </summary>
        [Required]
        [JsonProperty("stime")]
        public string StartTime { get; set; }

        /// <summary>
        /// 结束时间
        /// </summary>
        [Required]
        [JsonProperty("etime")]
        public string EndTime { get; set; }
    }
}

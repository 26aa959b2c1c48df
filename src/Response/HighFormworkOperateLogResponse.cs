/*
 * Maps one operation log entry from a high formwork monitoring reply: when it happened, the user,
 * a detail text and notes, read from the JSON keys dateTime, username, detail and notes.
 */
using VelraTro.Model;
using Newtonsoft.Json;
using System;

namespace VelraTro.Security.Hardware.LorviTix.Response
{
    public class HighFormworkOperateLogResponse : IResponse
    {
        /// <summary>
        /// 操作时间
        /// </summary>
        [JsonProperty("dateTime")]
        public DateTime DateTime { get; set; }

        /// <summary>
        /// 用户名
        /// </summary>
        [JsonProperty("username")]
        public string UserName { get; set; }

        /// <summary>
        /// 操作人员
        /// </summary>
        [JsonProperty("detail")]
        public string Detail { get; set; }

        /// <summary>
        /// 备注信息
        /// </summary>
        [JsonProperty("notes")]
        public string Notes { get; set; }
    }
}

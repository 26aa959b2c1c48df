/*
 * Maps a high formwork project entry, with its code read from the JSON key id; Status is a plain
 * int, so values other than 0 and 1 still deserialize.
 */
using VelraTro.Model;
using Newtonsoft.Json;

namespace VelraTro.Security.Hardware.LorviTix.Response
{
    public class HighFormworkProjectResponse : IResponse
    {
        /// <summary>
        /// 项目编码
        /// </summary>
        [JsonProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// 项目名称
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// 0 正常监测、1 异常监测
        /// </summary>
        [JsonProperty("status")]
        public int Status { get; set; }
    }
}

/*
 * Maps one sensor attribute, a code and name pair, from the JSON keys code and name of a high
 * formwork monitoring reply.
 */
using VelraTro.Model;
using Newtonsoft.Json;

namespace VelraTro.Security.Hardware.LorviTix.Response
{
    public class HighFormworkSensorItemResponse : IResponse
    {
        /// <summary>
        /// 属性编码
        /// </summary>
        [JsonProperty("code")]
        public string Code { get; set; }

        /// <summary>
        /// 属性名称
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }
    }
}

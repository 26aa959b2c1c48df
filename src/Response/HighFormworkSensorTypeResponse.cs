/*
 * Maps a sensor product type from JSON, where the numeric typeid becomes Id and typename, unit and
 * abbr fill Name, Unit and Abbr.
 */
using VelraTro.Model;
using Newtonsoft.Json;

namespace VelraTro.Security.Hardware.LorviTix.Response
{
    public class HighFormworkSensorTypeResponse : IResponse
    {
        /// <summary>
        /// 产品类型，传感器类型
        /// </summary>
        [JsonProperty("typeid")]
        public int Id { get; set; }

        /// <summary>
        /// 产品名称
        /// </summary>
        [JsonProperty("typename")]
        public string Name { get; set; }

        /// <summary>
        /// 单位
        /// </summary>
        [JsonProperty("unit")]
        public string Unit { get; set; }

        /// <summary>
        /// 缩写
        /// </summary>
        [JsonProperty("abbr")]
        public string Abbr { get; set; }
    }
}

/*
 * Extends the single-sensor reading with product name, channel number and zero point, and
 * overrides two inherited members to bind other JSON keys: NetAddress uses netaddress in place of
 * the base's asyncID, and DateTime uses dotime in place of dateTime.
 */
using Newtonsoft.Json;
using System;

namespace VelraTro.Security.Hardware.LorviTix.Response
{
    public class HighFormworkSensorResponse : HighFormworkSingleSensorResponse
    {
        /// <summary>
        /// 产品名称
        /// </summary>
        [JsonProperty("typename")]
        public virtual string TypeName { get; set; }

        /// <summary>
        /// 通道号
        /// </summary>
        [JsonProperty("devNum")]
        public virtual int Channel { get; set; }

        /// <summary>
        /// 零点值
        /// </summary>
        [JsonProperty("zeroValue")]
        public virtual decimal ZeroValue { get; set; }

        /// <summary>
        /// 标识信号，设备唯一标识
        /// </summary>
        [JsonProperty("netaddress")]
        public override string NetAddress { get; set; }

        /// <summary>
        /// 设备更新时间
        /// </summary>
        [JsonProperty("dotime")]
        public override DateTime DateTime { get; set; }
    }
}

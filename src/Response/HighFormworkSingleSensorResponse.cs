using VelraTro.Model;
using Newtonsoft.Json;
using System;

namespace VelraTro.Security.Hardware.LorviTix.Response
{
    /// <summary>
    /// Members are virtual so a subclass can rename their JSON fields, as
    /// HighFormworkSensorResponse does for NetAddress and DateTime.
    /// </summary>
    public class HighFormworkSingleSensorResponse : IResponse
    {
        /// <summary>
        /// 标识信号，设备唯一标识
        /// </summary>
        [JsonProperty("asyncID")]
        public virtual string NetAddress { get; set; }

        /// <summary>
        /// 属性编码
        /// </summary>
        [JsonProperty("code")]
        public virtual string Code { get; set; }

        /// <summary>
        /// 预警值
        /// </summary>
        [JsonProperty("warnValue")]
        public virtual decimal WarnValue { get; set; }

        /// <summary>
        /// 报警值
        /// </summary>
        [JsonProperty("alarmValue")]
        public virtual decimal AlarmValue { get; set; }

        /// <summary>
        /// 异常值，偏移
        /// </summary>
        [JsonProperty("diffValue")]
        public virtual decimal DiffValue { get; set; }

        /// <summary>
        /// 电量
        /// </summary>
        [JsonProperty("voltage")]
        public virtual decimal Voltage { get; set; }

        /// <summary>
        /// X 轴
        /// </summary>
        [JsonProperty("x")]
        public virtual decimal X { get; set; }

        /// <summary>
        /// Y 轴
        /// </summary>
        [JsonProperty("y")]
        public virtual decimal Y { get; set; }

        /// <summary>
        /// 设备更新时间
        /// </summary>
        [JsonProperty("dateTime")]
        public virtual DateTime DateTime { get; set; }
    }
}

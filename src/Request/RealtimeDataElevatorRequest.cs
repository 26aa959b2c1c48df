/*
 * Binds an elevator realtime upload onto the lifter item. HxzId aliases Channel, and RTime is the
 * text form of Time.
 */
using VelraTro.Security.Model;
using Newtonsoft.Json;
using System;

namespace VelraTro.Security.Hardware.LorviTix.Request
{
    public class RealtimeDataElevatorRequest : LifterItem, ILorviTixRequest
    {
        /// <summary>
        /// 用户APPId
        /// </summary>
        [JsonProperty("appid")]
        public string AppId { get; set; }

        /// <summary>
        /// 用户AppSecret
        /// </summary>
        [JsonProperty("appsecret")]
        public string AppSecret { get; set; }

        /// <summary>
        /// 电梯设备代码（内部唯一标识）
        /// </summary>
        [JsonProperty("HxzId")]
        public string HxzId
        {
            // Both accessors go through Channel, so the JSON HxzId and the base Channel never
            // differ.
            get => this.Channel;
            set => this.Channel = value;
        }

        /// <summary>
        /// 数据上传时间，格式：yyyy-mm-dd hh:mm:ss,如：2018-06-30 15:48:02
        /// </summary>
        public string RTime
        {
            get => ((BaseLifterItem)this).Time.ToString("yyyy-MM-dd HH:mm:ss");
            // Input that HasVal rejects stores SqlDateTime.MinValue. Other input is parsed by
            // Convert.ToDateTime using the current culture, which throws on text it cannot read.
            set => ((BaseLifterItem)this).Time = value.HasVal() ? System.Convert.ToDateTime(value) : System.Data.SqlTypes.SqlDateTime.MinValue.Value;
        }
    }
}

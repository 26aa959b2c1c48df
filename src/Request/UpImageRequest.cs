/*
 * Binds an elevator image upload onto the lifter image log and adds app credentials. HxzId is
 * aliased to Channel, and Time is overridden so that it binds from the DateTime JSON field.
 */
using VelraTro.Security.Model;
using Newtonsoft.Json;
using System;
using System.ComponentModel;

namespace VelraTro.Security.Hardware.LorviTix.Request
{
    public class UpImageRequest : LifterImageLog, ILorviTixRequest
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
            // Reads and writes go straight to Channel, so HxzId and Channel never differ.
            get => this.Channel;
            set => this.Channel = value;
        }

        /// <summary>
        /// 采集时间
        /// </summary>
        [DisplayName("采集时间")]
        [JsonProperty("DateTime")]
        public override DateTime Time { get; set; }
    }
}

/*
 * Binds an elevator work record onto the lifter work log and adds the app id and secret.
 */
using VelraTro.Security.Model;
using Newtonsoft.Json;

namespace VelraTro.Security.Hardware.LorviTix.Request
{
    public class WorkDataElevatorRequest : LifterWorkLog, ILorviTixRequest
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
            // There is no separate storage. The JSON HxzId value is written into the inherited
            // Channel and read back from it.
            get => this.Channel;
            set => this.Channel = value;
        }
    }
}

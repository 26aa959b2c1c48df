/*
 * Extends the lifter alarm log with app id and secret fields, and exposes the inherited Channel
 * value under the JSON name HxzId so that a posted alarm binds straight onto the log entity.
 */
using VelraTro.Security.Model;
using Newtonsoft.Json;

namespace VelraTro.Security.Hardware.LorviTix.Request
{
    public class AlarmDataElevatorRequest : LifterAlarmLog, ILorviTixRequest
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
            // HxzId has no storage of its own: reading and writing both go through Channel, so the
            // two names always hold one value.
            get => this.Channel;
            set => this.Channel = value;
        }
    }
}

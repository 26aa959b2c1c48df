/*
 * Binds a crane work record onto the tower work log and adds the app id and secret.
 */
using VelraTro.Security.Model;
using Newtonsoft.Json;

namespace VelraTro.Security.Hardware.LorviTix.Request
{
    public class WorkDataCraneRequest : TowerWorkLog, ILorviTixRequest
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
        /// 塔机设备代码（内部唯一标识）
        /// </summary>
        [JsonProperty("HxzId")]
        public string HxzId
        {
            // HxzId is a view over Channel. Setting it from JSON fills the inherited Channel, and
            // reading it returns Channel.
            get => this.Channel;
            set => this.Channel = value;
        }
    }
}

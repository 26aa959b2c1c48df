/*
 * Carries lifter alarm threshold settings together with device identity and app credential fields.
 * Unlike the other lifter requests, HxzId here is its own auto-property and is not an alias of
 * Channel.
 */
using VelraTro.Security.Model;
using Newtonsoft.Json;

namespace VelraTro.Security.Hardware.LorviTix.Request
{
    /// <summary>
    /// HxzFactory and HxzId carry no JsonProperty attribute, so they bind by their property names.
    /// </summary>
    public class BaseDataElevatorRequest : LifterAlarmThreshold, ILorviTixRequest, IHardwareEntity
    {
        /// <summary>
        /// 塔机厂商，用于写日志
        /// </summary>
        public string HxzFactory { get; set; }

        /// <summary>
        /// 设备唯一ID
        /// </summary>
        public string HxzId { get; set; }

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
    }
}

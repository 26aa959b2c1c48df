using Newtonsoft.Json;

namespace VelraTro.Security.Hardware.LorviTix.Request
{
    /// <summary>
    /// 请求实体基类
    /// </summary>
    public interface ILorviTixRequest : VelraTro.Model.IRequest
    {
        /// <summary>
        /// 平台分配的appId
        /// </summary>
        [JsonProperty(PropertyName = "appid")]
        string AppId { get; set; }

        /// <summary>
        /// 平台分配的appSecret
        /// </summary>
        [JsonProperty(PropertyName = "appsecret")]
        string AppSecret { get; set; }
    }
}

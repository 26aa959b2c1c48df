using VelraTro.Security.Model;
using Newtonsoft.Json;

namespace VelraTro.Security.Hardware.LorviTix.Request
{
    /// <summary>
    /// Hoist login payload. It has the same shape as the crane login; Type tells the two device
    /// kinds apart.
    /// </summary>
    public class LoginDataElevatorRequest : ILorviTixRequest, IHardwareEntity
    {
        /// <summary>
        /// 登入成功非0
        /// </summary>
        [JsonProperty("id")]
        public int Id { get; set; }

        /// <summary>
        /// 塔机厂商，用于写日志
        /// </summary>
        public string HxzFactory { get; set; }

        /// <summary>
        /// 设备唯一ID
        /// </summary>
        public string HxzId { get; set; }

        /// <summary>
        /// 塔机主机硬件版本，用于写日志
        /// </summary>
        public string HardwareVer { get; set; }

        /// <summary>
        /// 软件版本，6字节数字(底层暂未保存)
        /// </summary>
        public string SoftwareVer { get; set; }

        /// <summary>
        /// sim卡号
        /// </summary>
        public string SimCardNo { get; set; }

        /// <summary>
        /// 塔机类型(1塔机2电梯)，用于写日志
        /// </summary>
        public int Type { get; set; }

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

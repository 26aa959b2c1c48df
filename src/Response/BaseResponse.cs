using VelraTro.Model;
using VelraTro.Security.Model;
using Newtonsoft.Json;

namespace VelraTro.Security.Hardware.LorviTix.Response
{
    /// <summary>
    /// 德业响应基类
    /// </summary>
    public abstract class BaseResponse : IResponse, IHardwareEntity
    {
        /// <summary>
        /// 塔吊推送信息方法名，不可改变
        /// </summary>
        [JsonProperty("method")]
        public abstract string Method { get; }

        /// <summary>
        /// 请求结果
        /// </summary>
        [JsonProperty("result")]
        public virtual int Result { get; set; }

        /// <summary>
        /// 请求消息 Id
        /// </summary>
        [JsonProperty("req_id")]
        public virtual int RequestId { get; set; }

        /// <summary>
        /// 错误说明
        /// </summary>
        [JsonProperty("errMsg")]
        public virtual string ErrorMessage { get; set; } = "Success";
    }

    /// <summary>
    /// 参数响应基类
    /// </summary>
    /// <typeparam name="TParams"></typeparam>
    public abstract class BaseResponse<TParams> : BaseResponse
    {
        /// <summary>
        /// 消息内容类
        /// </summary>
        [JsonProperty("params")]
        public virtual TParams Params { get; set; }
    }
}

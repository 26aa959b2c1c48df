using VelraTro.Model;
using Newtonsoft.Json;

namespace VelraTro.Security.Hardware.LorviTix.Response
{
    /// <summary>
    /// Formwork replies use code and msg, not the method and result fields of the crane replies.
    /// </summary>
    public class BaseHighFormworkResponse : IResponse
    {
        /// <summary>
        /// 返回状态码，0 成功，非 0 为错误码
        /// </summary>
        [JsonProperty("code")]
        public virtual int Code { get; set; }

        /// <summary>
        /// 返回的说明信息
        /// </summary>
        [JsonProperty("msg")]
        public virtual string Message { get; set; }

        /// <summary>
        /// 请求是否成功 <see cref="Code"/> 等于 0
        /// </summary>
        [JsonIgnore]
        public virtual bool IsSuccessful => Code == 0;
    }

    /// <summary>
    /// The type of Data is left to the caller, so one class covers both single objects and arrays.
    /// </summary>
    public class BaseHighFormworkResponse<TData> : BaseHighFormworkResponse
    {
        /// <summary>
        /// 数据数组
        /// </summary>
        [JsonProperty("data")]
        public virtual TData Data { get; set; }
    }
}

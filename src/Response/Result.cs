using Newtonsoft.Json;

namespace VelraTro.Security.Hardware.LorviTix.Response
{
    /// <summary>
    /// Adds a typed data field to the status and command of Result.
    /// </summary>
    public class Result<TData> : Result
    {
        /// <summary>
        /// 数据
        /// </summary>
        [JsonProperty("data")]
        public TData Data { get; set; }
    }

    /// <summary>
    /// Status 6 means the command is still running, so it is not the same as success (0).
    /// </summary>
    public class Result
    {
        /// <summary>
        /// 执行结果状态码
        /// 0 成功
        /// 1 设备不在线
        /// 2 设备返回失败
        /// 3 asyncP2P 代理出错
        /// 6 命令执行中
        /// 其他异常
        /// </summary>
        [JsonProperty("status")]
        public virtual int Status { get; set; }

        /// <summary>
        /// 命令
        /// </summary>
        [JsonProperty("cmd")]
        public virtual string Command { get; set; }
    }
}

/*
 * Lets callers build a reply under any method name chosen at construction, with or without a typed
 * params payload, so no subclass is needed per method.
 */
namespace VelraTro.Security.Hardware.LorviTix.Response
{
    /// <summary>
    /// 德业响应类
    /// </summary>
    public class DefaultResponse : BaseResponse
    {
        private readonly string _method;
        /// <summary>
        /// The name is fixed here once; Method has no setter, so it cannot change after
        /// construction.
        /// </summary>
        public DefaultResponse(string method) => _method = method;

        /// <summary>
        /// 塔吊推送信息方法名，不可改变
        /// </summary>
        public override string Method => _method;
    }

    /// <summary>
    /// 德业响应参数类
    /// </summary>
    /// <typeparam name="TParams"></typeparam>
    public class DefaultResponse<TParams> : BaseResponse<TParams>
    {
        private readonly string _method;
        public DefaultResponse(string method) => _method = method;

        /// <summary>
        /// 塔吊推送信息方法名，不可改变
        /// </summary>
        public override string Method => _method;
    }
}

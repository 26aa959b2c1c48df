/*
 * Defines the JSON envelope for method-style requests, made of a method name and an integer
 * request id. The generic subclass adds a typed params payload.
 */
using VelraTro.Model;
using Newtonsoft.Json;

namespace VelraTro.Security.Hardware.LorviTix.Request
{
    public abstract class BaseRequest : IRequest
    {
        [JsonProperty("method")]
        public string Method { get; set; }

        [JsonProperty("req_id")]
        public int RequestId { get; set; }
    }

    public abstract class BaseRequest<TParams> : BaseRequest
    {
        [JsonProperty("params")]
        public TParams Params { get; set; }
    }
}

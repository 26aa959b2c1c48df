/*
 * Builds the reply to a getTimestamp call, carrying the current or a given time as a numeric
 * timestamp in params.
 */
using Newtonsoft.Json;
using System;

namespace VelraTro.Security.Hardware.LorviTix.Response
{
    /// <summary>
    /// 返回时间截
    /// </summary>
    public class GetTimestampResponse : BaseResponse<GetTimestamp>
    {
        public GetTimestampResponse() : this(DateTime.Now)
        {
        }

        /// <summary>
        /// The value from ToTicks is divided by 1000 with integer division, so any remainder is
        /// dropped.
        /// </summary>
        public GetTimestampResponse(DateTime datetime) => Params = new GetTimestamp { Timestamp = datetime.ToTicks() / 1000 };

        public override string Method => "getTimestamp";
    }

    public class GetTimestamp
    {
        /// <summary>
        /// 时间戳
        /// </summary>
        public long Timestamp { get; set; }
    }
}

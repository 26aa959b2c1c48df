/*
 * Builds an outgoing person removal envelope. Its params carry a read-time timestamp, a fixed sync
 * mode and the persons to remove.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace VelraTro.Security.Hardware.LorviTix.Request
{
    public class PushChangePersonsRequest : BaseRequest<PushChangePersons>
    { }

    /// <summary>
    /// RemovePersons is left out of the JSON when it is null. The two getter-only values are
    /// computed again on every read.
    /// </summary>
    public class PushChangePersons
    {
        /// <summary>
        /// 时间戳 秒
        /// </summary>
        public long Timestamp => DateTime.Now.ToTicks() / 1000;

        /// <summary>
        /// 更新模式，1：增量更新；2：全量更新
        /// </summary>
        public int SyncMode => 1;

        /// <summary>
        /// 移除的人员ID 字符串数组
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<BasePerson> RemovePersons { get; set; }
    }

    public class BasePerson
    {
        public string PersonID { get; set; }

        public int PersonType => 1;
    }
}

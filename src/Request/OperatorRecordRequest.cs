/*
 * Maps a driver record onto the tower driver check-in log and adds app credentials. Overrides
 * rename the inherited fields for JSON.
 */
using VelraTro.Security.Model;
using Newtonsoft.Json;

namespace VelraTro.Security.Hardware.LorviTix.Request
{
    /// <summary>
    /// Overriding Channel, IDCardNum and OperName lets the JSON names HxzId, IdNo and Name fill the
    /// base fields directly. Type has no JSON name, so it binds by its own name.
    /// </summary>
    public class OperatorRecordRequest : TowerDriverCheckInLog, ILorviTixRequest
    {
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

        /// <summary>
        /// 塔机设备代码（内部唯一标识）
        /// </summary>
        [JsonProperty("HxzId")]
        public override string Channel { get; set; }

        /// <summary>
        /// 1:进场参数上传  2:考勤上传
        /// </summary>
        public int Type { get; set; }

        /// <summary>
        /// 操作员IC卡号
        /// </summary>
        [JsonProperty("IdNo")]
        public override string IDCardNum { get; set; }

        /// <summary>
        /// 操作员姓名
        /// </summary>
        [JsonProperty("Name")]
        public override string OperName { get; set; }
    }
}

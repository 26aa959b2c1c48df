/*
 * Binds a crane realtime upload onto the tower base item and converts it for storage. Besides the
 * app credentials, HxzId aliases the inherited Channel and RTime is a string view of Time.
 * Anti-collision data for sixteen machines arrives as flat properties, four per index from 0 to
 * 15. ToItem gathers these properties by name into a list of TowerMultiData on a TowerItem. ToItem
 * reads the request's current property values, so call it only after binding has finished.
 */
using VelraTro.Security.Model;
using Microsoft.AspNetCore.Routing;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace VelraTro.Security.Hardware.LorviTix.Request
{
    /// <summary>
    /// Every Multi property follows the name pattern MultiOnline{i}, MultiRange{i}, MultiAngle{i}
    /// and MultiAlarm{i} for i from 0 to 15. ToItem looks them up by exactly these names. A renamed
    /// range, angle or alarm property therefore becomes zero without any error, and a renamed
    /// online property drops its whole slot.
    /// </summary>
    public class RealtimeDataCraneRequest : TowerBaseItem, ILorviTixRequest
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
        public string HxzId
        {
            // There is no backing field. The getter returns Channel and the setter writes it, so
            // the JSON HxzId and the base Channel are always the same value.
            get => this.Channel;
            set => this.Channel = value;
        }

        /// <summary>
        /// 数据上传时间，格式：yyyy-mm-dd hh:mm:ss,如：2018-06-30 15:48:02
        /// </summary>
        public string RTime
        {
            // Formats with a 24-hour clock and a four-digit year. The cast reads Time as declared
            // on BaseTowerItem, which changes the result only if a derived type hides that member
            // with new.
            get => ((BaseTowerItem)this).Time.ToString("yyyy-MM-dd HH:mm:ss");
            // Input that HasVal rejects sets Time to SqlDateTime.MinValue, the smallest value SQL
            // Server's datetime type accepts, rather than DateTime.MinValue. Any other text goes
            // to Convert.ToDateTime, which parses with the current culture and throws
            // FormatException on text it cannot read. A malformed RTime therefore throws out of
            // the setter instead of falling back to a default.
            set => ((BaseTowerItem)this).Time = value.HasVal() ? System.Convert.ToDateTime(value) : System.Data.SqlTypes.SqlDateTime.MinValue.Value;
        }

        #region 防碰撞

        /// <summary>
        /// 1#塔机在线状态
        /// </summary>
        [DisplayName("多机防撞0号机在线")]
        public virtual bool MultiOnline0 { get; set; }

        /// <summary>
        /// 1#塔机幅度（米）
        /// </summary>
        [DisplayName("多机防撞0号机幅度")]
        public virtual decimal MultiRange0 { get; set; }

        /// <summary>
        /// 1#塔机角度
        /// </summary>
        [DisplayName("多机防撞0号机角度")]
        public virtual decimal MultiAngle0 { get; set; }

        /// <summary>
        /// 1#塔机预警等级
        /// </summary>
        [DisplayName("多机防撞0号机报警")]
        public virtual AlarmLevel MultiAlarm0 { get; set; }

        /// <summary>
        /// 2#塔机在线状态
        /// </summary>
        [DisplayName("多机防撞1号机在线")]
        public virtual bool MultiOnline1 { get; set; }

        /// <summary>
        /// 2#塔机幅度（米）
        /// </summary>
        [DisplayName("多机防撞1号机幅度")]
        public virtual decimal MultiRange1 { get; set; }

        /// <summary>
        /// 2#塔机角度
        /// </summary>
        [DisplayName("多机防撞1号机角度")]
        public virtual decimal MultiAngle1 { get; set; }

        /// <summary>
        /// 2#塔机预警等级
        /// </summary>
        [DisplayName("多机防撞1号机报警")]
        public virtual AlarmLevel MultiAlarm1 { get; set; }

        /// <summary>
        /// 3#塔机在线状态
        /// </summary>
        [DisplayName("多机防撞2号机在线")]
        public virtual bool MultiOnline2 { get; set; }

        /// <summary>
        /// 3#塔机幅度（米）
        /// </summary>
        [DisplayName("多机防撞2号机幅度")]
        public virtual decimal MultiRange2 { get; set; }

        /// <summary>
        /// 3#塔机角度
        /// </summary>
        [DisplayName("多机防撞2号机角度")]
        public virtual decimal MultiAngle2 { get; set; }

        /// <summary>
        /// 3#塔机预警等级
        /// </summary>
        [DisplayName("多机防撞2号机报警")]
        public virtual AlarmLevel MultiAlarm2 { get; set; }

        /// <summary>
        /// 4#塔机在线状态
        /// </summary>
        [DisplayName("多机防撞3号机在线")]
        public virtual bool MultiOnline3 { get; set; }

        /// <summary>
        /// 4#塔机幅度（米）
        /// </summary>
        [DisplayName("多机防撞3号机幅度")]
        public virtual decimal MultiRange3 { get; set; }

        /// <summary>
        /// 4#塔机角度
        /// </summary>
        [DisplayName("多机防撞3号机角度")]
        public virtual decimal MultiAngle3 { get; set; }

        /// <summary>
        /// 4#塔机预警等级
        /// </summary>
        [DisplayName("多机防撞3号机报警")]
        public virtual AlarmLevel MultiAlarm3 { get; set; }

        /// <summary>
        /// 5#塔机在线状态
        /// </summary>
        [DisplayName("多机防撞4号机在线")]
        public virtual bool MultiOnline4 { get; set; }

        /// <summary>
        /// 5#塔机幅度（米）
        /// </summary>
        [DisplayName("多机防撞4号机幅度")]
        public virtual decimal MultiRange4 { get; set; }

        /// <summary>
        /// 5#塔机角度
        /// </summary>
        [DisplayName("多机防撞4号机角度")]
        public virtual decimal MultiAngle4 { get; set; }

        /// <summary>
        /// 5#塔机预警等级
        /// </summary>
        [DisplayName("多机防撞4号机报警")]
        public virtual AlarmLevel MultiAlarm4 { get; set; }

        /// <summary>
        /// 6#塔机在线状态
        /// </summary>
        [DisplayName("多机防撞5号机在线")]
        public virtual bool MultiOnline5 { get; set; }

        /// <summary>
        /// 6#塔机幅度（米）
        /// </summary>
        [DisplayName("多机防撞5号机幅度")]
        public virtual decimal MultiRange5 { get; set; }

        /// <summary>
        /// 6#塔机角度
        /// </summary>
        [DisplayName("多机防撞5号机角度")]
        public virtual decimal MultiAngle5 { get; set; }

        /// <summary>
        /// 6#塔机预警等级
        /// </summary>
        [DisplayName("多机防撞5号机报警")]
        public virtual AlarmLevel MultiAlarm5 { get; set; }

        /// <summary>
        /// 7#塔机在线状态
        /// </summary>
        [DisplayName("多机防撞6号机在线")]
        public virtual bool MultiOnline6 { get; set; }

        /// <summary>
        /// 7#塔机幅度（米）
        /// </summary>
        [DisplayName("多机防撞6号机幅度")]
        public virtual decimal MultiRange6 { get; set; }

        /// <summary>
        /// 7#塔机角度
        /// </summary>
        [DisplayName("多机防撞6号机角度")]
        public virtual decimal MultiAngle6 { get; set; }

        /// <summary>
        /// 7#塔机预警等级
        /// </summary>
        [DisplayName("多机防撞6号机报警")]
        public virtual AlarmLevel MultiAlarm6 { get; set; }

        /// <summary>
        /// 8#塔机在线状态
        /// </summary>
        [DisplayName("多机防撞7号机在线")]
        public virtual bool MultiOnline7 { get; set; }

        /// <summary>
        /// 8#塔机幅度（米）
        /// </summary>
        [DisplayName("多机防撞7号机幅度")]
        public virtual decimal MultiRange7 { get; set; }

        /// <summary>
        /// 8#塔机角度
        /// </summary>
        [DisplayName("多机防撞7号机角度")]
        public virtual decimal MultiAngle7 { get; set; }

        /// <summary>
        /// 8#塔机预警等级
        /// </summary>
        [DisplayName("多机防撞7号机报警")]
        public virtual AlarmLevel MultiAlarm7 { get; set; }

        /// <summary>
        /// 9#塔机在线状态
        /// </summary>
        [DisplayName("多机防撞8号机在线")]
        public virtual bool MultiOnline8 { get; set; }

        /// <summary>
        /// 9#塔机幅度（米）
        /// </summary>
        [DisplayName("多机防撞8号机幅度")]
        public virtual decimal MultiRange8 { get; set; }

        /// <summary>
        /// 9#塔机角度
        /// </summary>
        [DisplayName("多机防撞8号机角度")]
        public virtual decimal MultiAngle8 { get; set; }

        /// <summary>
        /// 9#塔机预警等级
        /// </summary>
        [DisplayName("多机防撞8号机报警")]
        public virtual AlarmLevel MultiAlarm8 { get; set; }

        /// <summary>
        /// 10#塔机在线状态
        /// </summary>
        [DisplayName("多机防撞9号机在线")]
        public virtual bool MultiOnline9 { get; set; }

        /// <summary>
        /// 10#塔机幅度（米）
        /// </summary>
        [DisplayName("多机防撞9号机幅度")]
        public virtual decimal MultiRange9 { get; set; }

        /// <summary>
        /// 10#塔机角度
        /// </summary>
        [DisplayName("多机防撞9号机角度")]
        public virtual decimal MultiAngle9 { get; set; }

        /// <summary>
        /// 10#塔机预警等级
        /// </summary>
        [DisplayName("多机防撞9号机报警")]
        public virtual AlarmLevel MultiAlarm9 { get; set; }

        /// <summary>
        /// 11#塔机在线状态
        /// </summary>
        [DisplayName("多机防撞10号机在线")]
        public virtual bool MultiOnline10 { get; set; }

        /// <summary>
        /// 11#塔机幅度（米）
        /// </summary>
        [DisplayName("多机防撞10号机幅度")]
        public virtual decimal MultiRange10 { get; set; }

        /// <summary>
        /// 11#塔机角度
        /// </summary>
        [DisplayName("多机防撞10号机角度")]
        public virtual decimal MultiAngle10 { get; set; }

        /// <summary>
        /// 11#塔机预警等级
        /// </summary>
        [DisplayName("多机防撞10号机报警")]
        public virtual AlarmLevel MultiAlarm10 { get; set; }

        /// <summary>
        /// 12#塔机在线状态
        /// </summary>
        [DisplayName("多机防撞11号机在线")]
        public virtual bool MultiOnline11 { get; set; }

        /// <summary>
        /// 12#塔机幅度（米）
        /// </summary>
        [DisplayName("多机防撞11号机幅度")]
        public virtual decimal MultiRange11 { get; set; }

        /// <summary>
        /// 12#塔机角度
        /// </summary>
        [DisplayName("多机防撞11号机角度")]
        public virtual decimal MultiAngle11 { get; set; }

        /// <summary>
        /// 12#塔机预警等级
        /// </summary>
        [DisplayName("多机防撞11号机报警")]
        public virtual AlarmLevel MultiAlarm11 { get; set; }

        /// <summary>
        /// 13#塔机在线状态
        /// </summary>
        [DisplayName("多机防撞12号机在线")]
        public virtual bool MultiOnline12 { get; set; }

        /// <summary>
        /// 13#塔机幅度（米）
        /// </summary>
        [DisplayName("多机防撞12号机幅度")]
        public virtual decimal MultiRange12 { get; set; }

        /// <summary>
        /// 13#塔机角度
        /// </summary>
        [DisplayName("多机防撞12号机角度")]
        public virtual decimal MultiAngle12 { get; set; }

        /// <summary>
        /// 13#塔机预警等级
        /// </summary>
        [DisplayName("多机防撞12号机报警")]
        public virtual AlarmLevel MultiAlarm12 { get; set; }

        /// <summary>
        /// 14#塔机在线状态
        /// </summary>
        [DisplayName("多机防撞13号机在线")]
        public virtual bool MultiOnline13 { get; set; }

        /// <summary>
        /// 14#塔机幅度（米）
        /// </summary>
        [DisplayName("多机防撞13号机幅度")]
        public virtual decimal MultiRange13 { get; set; }

        /// <summary>
        /// 14#塔机角度
        /// </summary>
        [DisplayName("多机防撞13号机角度")]
        public virtual decimal MultiAngle13 { get; set; }

        /// <summary>
        /// 14#塔机预警等级
        /// </summary>
        [DisplayName("多机防撞13号机报警")]
        public virtual AlarmLevel MultiAlarm13 { get; set; }

        /// <summary>
        /// 15#塔机在线状态
        /// </summary>
        [DisplayName("多机防撞14号机在线")]
        public virtual bool MultiOnline14 { get; set; }

        /// <summary>
        /// 15#塔机幅度（米）
        /// </summary>
        [DisplayName("多机防撞14号机幅度")]
        public virtual decimal MultiRange14 { get; set; }

        /// <summary>
        /// 15#塔机角度
        /// </summary>
        [DisplayName("多机防撞14号机角度")]
        public virtual decimal MultiAngle14 { get; set; }

        /// <summary>
        /// 15#塔机预警等级
        /// </summary>
        [DisplayName("多机防撞14号机报警")]
        public virtual AlarmLevel MultiAlarm14 { get; set; }

        /// <summary>
        /// 16#塔机在线状态
        /// </summary>
        [DisplayName("多机防撞15号机在线")]
        public virtual bool MultiOnline15 { get; set; }

        /// <summary>
        /// 16#塔机幅度（米）
        /// </summary>
        [DisplayName("多机防撞15号机幅度")]
        public virtual decimal MultiRange15 { get; set; }

        /// <summary>
        /// 16#塔机角度
        /// </summary>
        [DisplayName("多机防撞15号机角度")]
        public virtual decimal MultiAngle15 { get; set; }

        /// <summary>
        /// 16#塔机预警等级
        /// </summary>
        [DisplayName("多机防撞15号机报警")]
        public virtual AlarmLevel MultiAlarm15 { get; set; }

        #endregion

        #region transform

        /// <summary>
        /// Builds the storage TowerItem from this request. The shared fields come from the Convert
        /// extension. The sixteen anti-collision slots are then read from this object's own
        /// properties and assigned as the Multis list.
        /// </summary>
        public TowerItem ToItem()
        {
            // Runs before the slot list is built, so the Multis assignment further down has the
            // last word on that property.
            var item = this.Convert<TowerItem>();

            // Given a plain object, RouteValueDictionary adds one entry per public readable
            // instance property, keyed by property name and holding its current value; for
            // example, MultiRange3 becomes includeDic["MultiRange3"]. This snapshot is taken once
            // and reused for every slot lookup in the loop.
            var includeDic = new RouteValueDictionary(this);
            // Starts as null and is created at the first included slot, so Multis stays null only
            // if no MultiOnline key exists.
            IList<TowerMultiData> multis = null;
            // The sixteen passes match the property suffixes 0 to 15. Supporting a seventeenth
            // slot would need both new properties and a larger bound.
            for (var i = 0; i < 16; i++)
            {
                // A slot is included only when its online key exists. MultiOnline0 through
                // MultiOnline15 are all declared on this class, so every key is present, every
                // pass adds an entry, and the list ends with 16 items.
                if (!includeDic.ContainsKey($"MultiOnline{i}")) continue;

                // Taken at the first included slot, which here is i = 0.
                if (multis is null)
                    multis = new List<TowerMultiData>();

                // Index keeps the zero-based suffix, so MultiRange3 and MultiAngle3 land in the
                // entry with Index 3. Each field falls back to false or zero when its key is
                // absent. Alarm is read as a decimal and cast to AlarmLevel, so a missing alarm
                // key gives the enum value 0. Values go through the ToBoolean and ToDecimal
                // extensions rather than being unboxed directly.
                multis.Add(new TowerMultiData
                {
                    Index = i,
                    Online = includeDic.ContainsKey($"MultiOnline{i}") ? includeDic[$"MultiOnline{i}"].ToBoolean() : false,
                    Range = includeDic.ContainsKey($"MultiRange{i}") ? includeDic[$"MultiRange{i}"].ToDecimal() : decimal.Zero,
                    Angle = includeDic.ContainsKey($"MultiAngle{i}") ? includeDic[$"MultiAngle{i}"].ToDecimal() : decimal.Zero,
                    Alarm = (AlarmLevel)(includeDic.ContainsKey($"MultiAlarm{i}") ? includeDic[$"MultiAlarm{i}"].ToDecimal() : decimal.Zero),
                });
            }
            // Replaces whatever Multis the conversion produced with the list built above.
            item.Multis = multis;

            // The request itself is not changed by the slot gathering.
            return item;
        }

        #endregion
    }
}

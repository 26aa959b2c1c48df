/*
 * Carries one crane's alarm-threshold settings as a flat set of numbered properties and turns them
 * into a TowerAlarmThreshold with list-valued zones. The class extends BaseTowerAlarmThreshold and
 * adds device and credential fields with fixed JSON names. It declares numbered slots for a
 * forbidden-entry sector, two five-slot groups of angle pairs, one five-slot group of four
 * angle/range points, and sixteen anti-collision neighbour cranes. ToThreshold first converts the
 * instance to the target type, then reads its own properties through a name-keyed
 * RouteValueDictionary, so each numbered slot can be looked up by building its name in a loop.
 * Slots whose Exist flag is true become list entries, kept in ascending slot order and tagged with
 * their slot number.
 */
using Newtonsoft.Json;
using VelraTro.Security.Model;
using Microsoft.AspNetCore.Routing;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace VelraTro.Security.Hardware.LorviTix.Request
{
    /// <summary>
    /// Request model that inherits the shared threshold fields from BaseTowerAlarmThreshold and
    /// implements ILorviTixRequest. The slot properties are virtual auto-properties, so a subclass
    /// can override them. ToThreshold reads them by name through a property dictionary, so an
    /// override keeps its slot working as long as the property name stays the same.
    /// </summary>
    public class BaseDataCraneRequest : BaseTowerAlarmThreshold, ILorviTixRequest
    {
        /// <summary>
        /// Stored as given. ToThreshold does not refer to it by name, and it is separate from the
        /// per-slot MultiHxzFactory values of the anti-collision group.
        /// </summary>
        public string HxzFactory { get; set; }

        /// <summary>
        /// Alias of the inherited Channel property: getting returns Channel and setting writes
        /// Channel, so the two never differ. The attribute fixes the JSON name as HxzId, so
        /// renaming the C# property would not change the serialized key.
        /// </summary>
        [JsonProperty("HxzId")]
        public string HxzId { get => Channel; set => Channel = value; }

        /// <summary>
        /// Integer crane type stored as given; no range check is made here.
        /// </summary>
        public int CraneType { get; set; }

        /// <summary>
        /// Serialized under the lower-case JSON key appid rather than the property name, so JSON
        /// going in and out must use that key.
        /// </summary>
        [JsonProperty("appid")]
        public string AppId { get; set; }

        /// <summary>
        /// Serialized under the lower-case JSON key appsecret. Like AppId, it is only stored and is
        /// not read by ToThreshold.
        /// </summary>
        [JsonProperty("appsecret")]
        public string AppSecret { get; set; }

        #region 禁入

        /// <summary>
        /// Flag for the single forbidden-entry sector. ToThreshold builds the ForbidEntrys list
        /// from the two angles below only when this is true.
        /// </summary>
        public virtual bool ForbidEntryExist { get; set; }
        /// <summary>
        /// Start angle of the forbidden-entry sector, copied into TowerForbidEntry.StartAngle.
        /// Suffix 0 is the start and suffix 1 is the end.
        /// </summary>
        public virtual decimal ForbidEntryAngle0 { get; set; }
        /// <summary>
        /// End angle of the sector, copied into TowerForbidEntry.EndAngle. No ordering between
        /// start and end is enforced here, so an end below the start passes through as given.
        /// </summary>
        public virtual decimal ForbidEntryAngle1 { get; set; }

        #endregion

        #region 禁吊A

        /// <summary>
        /// First of five slots for ForbidSuspend2. Names follow ForbidSuspend2Exist{i} and
        /// ForbidSuspend2Angle{i}{j}, with i the slot from 0 to 4 and j being 0 for the start angle
        /// and 1 for the end angle. ToThreshold builds these names as strings, so renaming a
        /// property drops its value from the conversion without any compile error.
        /// </summary>
        public virtual bool ForbidSuspend2Exist0 { get; set; }
        /// <summary>
        /// Start angle of slot 0. In ToThreshold it becomes TowerForbidSuspendA.StartAngle, while
        /// ForbidSuspend2Angle01 becomes EndAngle.
        /// </summary>
        public virtual decimal ForbidSuspend2Angle00 { get; set; }
        public virtual decimal ForbidSuspend2Angle01 { get; set; }
        public virtual bool ForbidSuspend2Exist1 { get; set; }
        public virtual decimal ForbidSuspend2Angle10 { get; set; }
        public virtual decimal ForbidSuspend2Angle11 { get; set; }
        public virtual bool ForbidSuspend2Exist2 { get; set; }
        public virtual decimal ForbidSuspend2Angle20 { get; set; }
        public virtual decimal ForbidSuspend2Angle21 { get; set; }
        public virtual bool ForbidSuspend2Exist3 { get; set; }
        public virtual decimal ForbidSuspend2Angle30 { get; set; }
        public virtual decimal ForbidSuspend2Angle31 { get; set; }
        public virtual bool ForbidSuspend2Exist4 { get; set; }
        public virtual decimal ForbidSuspend2Angle40 { get; set; }
        public virtual decimal ForbidSuspend2Angle41 { get; set; }

        /// <summary>
        /// Five more slots shaped like the ForbidSuspend2 group, each with an Exist flag and an
        /// angle pair, named ForbidSuspend3Exist{i} and ForbidSuspend3Angle{i}{j}.
        /// </summary>
        public virtual bool ForbidSuspend3Exist0 { get; set; }
        public virtual decimal ForbidSuspend3Angle00 { get; set; }
        public virtual decimal ForbidSuspend3Angle01 { get; set; }
        public virtual bool ForbidSuspend3Exist1 { get; set; }
        public virtual decimal ForbidSuspend3Angle10 { get; set; }
        public virtual decimal ForbidSuspend3Angle11 { get; set; }
        public virtual bool ForbidSuspend3Exist2 { get; set; }
        public virtual decimal ForbidSuspend3Angle20 { get; set; }
        public virtual decimal ForbidSuspend3Angle21 { get; set; }
        public virtual bool ForbidSuspend3Exist3 { get; set; }
        public virtual decimal ForbidSuspend3Angle30 { get; set; }
        public virtual decimal ForbidSuspend3Angle31 { get; set; }
        public virtual bool ForbidSuspend3Exist4 { get; set; }
        public virtual decimal ForbidSuspend3Angle40 { get; set; }
        public virtual decimal ForbidSuspend3Angle41 { get; set; }

        #endregion

        #region 禁吊B

        /// <summary>
        /// First of five slots for ForbidSuspend4. Each slot has an Exist flag plus four numbered
        /// points, each made of an angle and a range. They are named ForbidSuspend4Angle{i}{k} and
        /// ForbidSuspend4Range{i}{k}, with slot i from 0 to 4 and point k from 0 to 3.
        /// </summary>
        public virtual bool ForbidSuspend4Exist0 { get; set; }
        /// <summary>
        /// Point 0 angle of slot 0, copied to TowerForbidSuspendB.Angle0. Point k of any slot maps
        /// to Angle{k} and Range{k} in the same way.
        /// </summary>
        public virtual decimal ForbidSuspend4Angle00 { get; set; }
        /// <summary>
        /// Point 0 range of slot 0, paired with ForbidSuspend4Angle00 and copied to Range0.
        /// </summary>
        public virtual decimal ForbidSuspend4Range00 { get; set; }
        public virtual decimal ForbidSuspend4Angle01 { get; set; }
        public virtual decimal ForbidSuspend4Range01 { get; set; }
        public virtual decimal ForbidSuspend4Angle02 { get; set; }
        public virtual decimal ForbidSuspend4Range02 { get; set; }
        public virtual decimal ForbidSuspend4Angle03 { get; set; }
        public virtual decimal ForbidSuspend4Range03 { get; set; }
        /// <summary>
        /// Slot 1 begins here. Each flag is checked independently, so slots may be enabled in any
        /// combination. A disabled slot's points are ignored even if they hold values.
        /// </summary>
        public virtual bool ForbidSuspend4Exist1 { get; set; }
        public virtual decimal ForbidSuspend4Angle10 { get; set; }
        public virtual decimal ForbidSuspend4Range10 { get; set; }
        public virtual decimal ForbidSuspend4Angle11 { get; set; }
        public virtual decimal ForbidSuspend4Range11 { get; set; }
        public virtual decimal ForbidSuspend4Angle12 { get; set; }
        public virtual decimal ForbidSuspend4Range12 { get; set; }
        public virtual decimal ForbidSuspend4Angle13 { get; set; }
        public virtual decimal ForbidSuspend4Range13 { get; set; }
        public virtual bool ForbidSuspend4Exist2 { get; set; }
        public virtual decimal ForbidSuspend4Angle20 { get; set; }
        public virtual decimal ForbidSuspend4Range20 { get; set; }
        public virtual decimal ForbidSuspend4Angle21 { get; set; }
        public virtual decimal ForbidSuspend4Range21 { get; set; }
        public virtual decimal ForbidSuspend4Angle22 { get; set; }
        public virtual decimal ForbidSuspend4Range22 { get; set; }
        public virtual decimal ForbidSuspend4Angle23 { get; set; }
        public virtual decimal ForbidSuspend4Range23 { get; set; }
        public virtual bool ForbidSuspend4Exist3 { get; set; }
        public virtual decimal ForbidSuspend4Angle30 { get; set; }
        public virtual decimal ForbidSuspend4Range30 { get; set; }
        public virtual decimal ForbidSuspend4Angle31 { get; set; }
        public virtual decimal ForbidSuspend4Range31 { get; set; }
        public virtual decimal ForbidSuspend4Angle32 { get; set; }
        public virtual decimal ForbidSuspend4Range32 { get; set; }
        public virtual decimal ForbidSuspend4Angle33 { get; set; }
        public virtual decimal ForbidSuspend4Range33 { get; set; }
        public virtual bool ForbidSuspend4Exist4 { get; set; }
        public virtual decimal ForbidSuspend4Angle40 { get; set; }
        public virtual decimal ForbidSuspend4Range40 { get; set; }
        public virtual decimal ForbidSuspend4Angle41 { get; set; }
        public virtual decimal ForbidSuspend4Range41 { get; set; }
        public virtual decimal ForbidSuspend4Angle42 { get; set; }
        public virtual decimal ForbidSuspend4Range42 { get; set; }
        public virtual decimal ForbidSuspend4Angle43 { get; set; }
        public virtual decimal ForbidSuspend4Range43 { get; set; }

        #endregion

        #region 多机防撞

        /// <summary>
        /// 本机的多机防撞组网序号
        /// </summary>
        [DisplayName("本机的多机防撞组网序号")]
        public virtual string MultiNo { get; set; }

        /// <summary>
        /// Zigbee多机防撞工作通道
        /// </summary>
        [DisplayName("Zigbee多机防撞工作通道")]
        public virtual int MultiChannel { get; set; }

        /// <summary>
        /// 多机防撞0号机存在
        /// </summary>
        [DisplayName("多机防撞0号机存在")]
        public virtual bool MultiExist0 { get; set; }

        /// <summary>
        /// 多机防撞0号机黑匣子厂家
        /// </summary>
        [DisplayName("多机防撞0号机黑匣子厂家")]
        public virtual string MultiHxzFactory0 { get; set; }

        /// <summary>
        /// 多机防撞0号机黑匣子编号
        /// </summary>
        [DisplayName("多机防撞0号机黑匣子编号")]
        public virtual string MultiHxzId0 { get; set; }

        /// <summary>
        /// 多机防撞0号机X坐标
        /// </summary>
        [DisplayName("多机防撞0号机X坐标")]
        public virtual decimal MultiX0 { get; set; }

        /// <summary>
        /// 多机防撞0号机Y坐标
        /// </summary>
        [DisplayName("多机防撞0号机Y坐标")]
        public virtual decimal MultiY0 { get; set; }

        /// <summary>
        /// 多机防撞0号机臂长
        /// </summary>
        [DisplayName("多机防撞0号机臂长")]
        public virtual decimal MultiFrontArmLength0 { get; set; }

        /// <summary>
        /// 多机防撞0号机尾臂长
        /// </summary>
        [DisplayName("多机防撞0号机尾臂长")]
        public virtual decimal MultiBackArmLength0 { get; set; }

        /// <summary>
        /// 多机防撞1号机存在
        /// </summary>
        [DisplayName("多机防撞1号机存在")]
        public virtual bool MultiExist1 { get; set; }

        /// <summary>
        /// 多机防撞1号机黑匣子厂家
        /// </summary>
        [DisplayName("多机防撞1号机黑匣子厂家")]
        public virtual string MultiHxzFactory1 { get; set; }

        /// <summary>
        /// 多机防撞1号机黑匣子编号
        /// </summary>
        [DisplayName("多机防撞1号机黑匣子编号")]
        public virtual string MultiHxzId1 { get; set; }

        /// <summary>
        /// 多机防撞1号机X坐标
        /// </summary>
        [DisplayName("多机防撞1号机X坐标")]
        public virtual decimal MultiX1 { get; set; }

        /// <summary>
        /// 多机防撞1号机Y坐标
        /// </summary>
        [DisplayName("多机防撞1号机Y坐标")]
        public virtual decimal MultiY1 { get; set; }

        /// <summary>
        /// 多机防撞1号机臂长
        /// </summary>
        [DisplayName("多机防撞1号机臂长")]
        public virtual decimal MultiFrontArmLength1 { get; set; }

        /// <summary>
        /// 多机防撞1号机尾臂长
        /// </summary>
        [DisplayName("多机防撞1号机尾臂长")]
        public virtual decimal MultiBackArmLength1 { get; set; }

        /// <summary>
        /// 多机防撞2号机存在
        /// </summary>
        [DisplayName("多机防撞2号机存在")]
        public virtual bool MultiExist2 { get; set; }

        /// <summary>
        /// 多机防撞2号机黑匣子厂家
        /// </summary>
        [DisplayName("多机防撞2号机黑匣子厂家")]
        public virtual string MultiHxzFactory2 { get; set; }

        /// <summary>
        /// 多机防撞2号机黑匣子编号
        /// </summary>
        [DisplayName("多机防撞2号机黑匣子编号")]
        public virtual string MultiHxzId2 { get; set; }

        /// <summary>
        /// 多机防撞2号机X坐标
        /// </summary>
        [DisplayName("多机防撞2号机X坐标")]
        public virtual decimal MultiX2 { get; set; }

        /// <summary>
        /// 多机防撞2号机Y坐标
        /// </summary>
        [DisplayName("多机防撞2号机Y坐标")]
        public virtual decimal MultiY2 { get; set; }

        /// <summary>
        /// 多机防撞2号机臂长
        /// </summary>
        [DisplayName("多机防撞2号机臂长")]
        public virtual decimal MultiFrontArmLength2 { get; set; }

        /// <summary>
        /// 多机防撞2号机尾臂长
        /// </summary>
        [DisplayName("多机防撞2号机尾臂长")]
        public virtual decimal MultiBackArmLength2 { get; set; }

        /// <summary>
        /// 多机防撞3号机存在
        /// </summary>
        [DisplayName("多机防撞3号机存在")]
        public virtual bool MultiExist3 { get; set; }

        /// <summary>
        /// 多机防撞3号机黑匣子厂家
        /// </summary>
        [DisplayName("多机防撞3号机黑匣子厂家")]
        public virtual string MultiHxzFactory3 { get; set; }

        /// <summary>
        /// 多机防撞3号机黑匣子编号
        /// </summary>
        [DisplayName("多机防撞3号机黑匣子编号")]
        public virtual string MultiHxzId3 { get; set; }

        /// <summary>
        /// 多机防撞3号机X坐标
        /// </summary>
        [DisplayName("多机防撞3号机X坐标")]
        public virtual decimal MultiX3 { get; set; }

        /// <summary>
        /// 多机防撞3号机Y坐标
        /// </summary>
        [DisplayName("多机防撞3号机Y坐标")]
        public virtual decimal MultiY3 { get; set; }

        /// <summary>
        /// 多机防撞3号机臂长
        /// </summary>
        [DisplayName("多机防撞3号机臂长")]
        public virtual decimal MultiFrontArmLength3 { get; set; }

        /// <summary>
        /// 多机防撞3号机尾臂长
        /// </summary>
        [DisplayName("多机防撞3号机尾臂长")]
        public virtual decimal MultiBackArmLength3 { get; set; }

        /// <summary>
        /// 多机防撞4号机存在
        /// </summary>
        [DisplayName("多机防撞4号机存在")]
        public virtual bool MultiExist4 { get; set; }

        /// <summary>
        /// 多机防撞4号机黑匣子厂家
        /// </summary>
        [DisplayName("多机防撞4号机黑匣子厂家")]
        public virtual string MultiHxzFactory4 { get; set; }

        /// <summary>
        /// 多机防撞4号机黑匣子编号
        /// </summary>
        [DisplayName("多机防撞4号机黑匣子编号")]
        public virtual string MultiHxzId4 { get; set; }

        /// <summary>
        /// 多机防撞4号机X坐标
        /// </summary>
        [DisplayName("多机防撞4号机X坐标")]
        public virtual decimal MultiX4 { get; set; }

        /// <summary>
        /// 多机防撞4号机Y坐标
        /// </summary>
        [DisplayName("多机防撞4号机Y坐标")]
        public virtual decimal MultiY4 { get; set; }

        /// <summary>
        /// 多机防撞4号机臂长
        /// </summary>
        [DisplayName("多机防撞4号机臂长")]
        public virtual decimal MultiFrontArmLength4 { get; set; }

        /// <summary>
        /// 多机防撞4号机尾臂长
        /// </summary>
        [DisplayName("多机防撞4号机尾臂长")]
        public virtual decimal MultiBackArmLength4 { get; set; }

        /// <summary>
        /// 多机防撞5号机存在
        /// </summary>
        [DisplayName("多机防撞5号机存在")]
        public virtual bool MultiExist5 { get; set; }

        /// <summary>
        /// 多机防撞5号机黑匣子厂家
        /// </summary>
        [DisplayName("多机防撞5号机黑匣子厂家")]
        public virtual string MultiHxzFactory5 { get; set; }

        /// <summary>
        /// 多机防撞5号机黑匣子编号
        /// </summary>
        [DisplayName("多机防撞5号机黑匣子编号")]
        public virtual string MultiHxzId5 { get; set; }

        /// <summary>
        /// 多机防撞5号机X坐标
        /// </summary>
        [DisplayName("多机防撞5号机X坐标")]
        public virtual decimal MultiX5 { get; set; }

        /// <summary>
        /// 多机防撞5号机Y坐标
        /// </summary>
        [DisplayName("多机防撞5号机Y坐标")]
        public virtual decimal MultiY5 { get; set; }

        /// <summary>
        /// 多机防撞5号机臂长
        /// </summary>
        [DisplayName("多机防撞5号机臂长")]
        public virtual decimal MultiFrontArmLength5 { get; set; }

        /// <summary>
        /// 多机防撞5号机尾臂长
        /// </summary>
        [DisplayName("多机防撞5号机尾臂长")]
        public virtual decimal MultiBackArmLength5 { get; set; }

        /// <summary>
        /// 多机防撞6号机存在
        /// </summary>
        [DisplayName("多机防撞6号机存在")]
        public virtual bool MultiExist6 { get; set; }

        /// <summary>
        /// 多机防撞6号机黑匣子厂家
        /// </summary>
        [DisplayName("多机防撞6号机黑匣子厂家")]
        public virtual string MultiHxzFactory6 { get; set; }

        /// <summary>
        /// 多机防撞6号机黑匣子编号
        /// </summary>
        [DisplayName("多机防撞6号机黑匣子编号")]
        public virtual string MultiHxzId6 { get; set; }

        /// <summary>
        /// 多机防撞6号机X坐标
        /// </summary>
        [DisplayName("多机防撞6号机X坐标")]
        public virtual decimal MultiX6 { get; set; }

        /// <summary>
        /// 多机防撞6号机Y坐标
        /// </summary>
        [DisplayName("多机防撞6号机Y坐标")]
        public virtual decimal MultiY6 { get; set; }

        /// <summary>
        /// 多机防撞6号机臂长
        /// </summary>
        [DisplayName("多机防撞6号机臂长")]
        public virtual decimal MultiFrontArmLength6 { get; set; }

        /// <summary>
        /// 多机防撞6号机尾臂长
        /// </summary>
        [DisplayName("多机防撞6号机尾臂长")]
        public virtual decimal MultiBackArmLength6 { get; set; }

        /// <summary>
        /// 多机防撞7号机存在
        /// </summary>
        [DisplayName("多机防撞7号机存在")]
        public virtual bool MultiExist7 { get; set; }

        /// <summary>
        /// 多机防撞7号机黑匣子厂家
        /// </summary>
        [DisplayName("多机防撞7号机黑匣子厂家")]
        public virtual string MultiHxzFactory7 { get; set; }

        /// <summary>
        /// 多机防撞7号机黑匣子编号
        /// </summary>
        [DisplayName("多机防撞7号机黑匣子编号")]
        public virtual string MultiHxzId7 { get; set; }

        /// <summary>
        /// 多机防撞7号机X坐标
        /// </summary>
        [DisplayName("多机防撞7号机X坐标")]
        public virtual decimal MultiX7 { get; set; }

        /// <summary>
        /// 多机防撞7号机Y坐标
        /// </summary>
        [DisplayName("多机防撞7号机Y坐标")]
        public virtual decimal MultiY7 { get; set; }

        /// <summary>
        /// 多机防撞7号机臂长
        /// </summary>
        [DisplayName("多机防撞7号机臂长")]
        public virtual decimal MultiFrontArmLength7 { get; set; }

        /// <summary>
        /// 多机防撞7号机尾臂长
        /// </summary>
        [DisplayName("多机防撞7号机尾臂长")]
        public virtual decimal MultiBackArmLength7 { get; set; }

        /// <summary>
        /// 多机防撞8号机存在
        /// </summary>
        [DisplayName("多机防撞8号机存在")]
        public virtual bool MultiExist8 { get; set; }

        /// <summary>
        /// 多机防撞8号机黑匣子厂家
        /// </summary>
        [DisplayName("多机防撞8号机黑匣子厂家")]
        public virtual string MultiHxzFactory8 { get; set; }

        /// <summary>
        /// 多机防撞8号机黑匣子编号
        /// </summary>
        [DisplayName("多机防撞8号机黑匣子编号")]
        public virtual string MultiHxzId8 { get; set; }

        /// <summary>
        /// 多机防撞8号机X坐标
        /// </summary>
        [DisplayName("多机防撞8号机X坐标")]
        public virtual decimal MultiX8 { get; set; }

        /// <summary>
        /// 多机防撞8号机Y坐标
        /// </summary>
        [DisplayName("多机防撞8号机Y坐标")]
        public virtual decimal MultiY8 { get; set; }

        /// <summary>
        /// 多机防撞8号机臂长
        /// </summary>
        [DisplayName("多机防撞8号机臂长")]
        public virtual decimal MultiFrontArmLength8 { get; set; }

        /// <summary>
        /// 多机防撞8号机尾臂长
        /// </summary>
        [DisplayName("多机防撞8号机尾臂长")]
        public virtual decimal MultiBackArmLength8 { get; set; }

        /// <summary>
        /// 多机防撞9号机存在
        /// </summary>
        [DisplayName("多机防撞9号机存在")]
        public virtual bool MultiExist9 { get; set; }

        /// <summary>
        /// 多机防撞9号机黑匣子厂家
        /// </summary>
        [DisplayName("多机防撞9号机黑匣子厂家")]
        public virtual string MultiHxzFactory9 { get; set; }

        /// <summary>
        /// 多机防撞9号机黑匣子编号
        /// </summary>
        [DisplayName("多机防撞9号机黑匣子编号")]
        public virtual string MultiHxzId9 { get; set; }

        /// <summary>
        /// 多机防撞9号机X坐标
        /// </summary>
        [DisplayName("多机防撞9号机X坐标")]
        public virtual decimal MultiX9 { get; set; }

        /// <summary>
        /// 多机防撞9号机Y坐标
        /// </summary>
        [DisplayName("多机防撞9号机Y坐标")]
        public virtual decimal MultiY9 { get; set; }

        /// <summary>
        /// 多机防撞9号机臂长
        /// </summary>
        [DisplayName("多机防撞9号机臂长")]
        public virtual decimal MultiFrontArmLength9 { get; set; }

        /// <summary>
        /// 多机防撞9号机尾臂长
        /// </summary>
        [DisplayName("多机防撞9号机尾臂长")]
        public virtual decimal MultiBackArmLength9 { get; set; }

        /// <summary>
        /// 多机防撞10号机存在
        /// </summary>
        [DisplayName("多机防撞10号机存在")]
        public virtual bool MultiExist10 { get; set; }

        /// <summary>
        /// 多机防撞10号机黑匣子厂家
        /// </summary>
        [DisplayName("多机防撞10号机黑匣子厂家")]
        public virtual string MultiHxzFactory10 { get; set; }

        /// <summary>
        /// 多机防撞10号机黑匣子编号
        /// </summary>
        [DisplayName("多机防撞10号机黑匣子编号")]
        public virtual string MultiHxzId10 { get; set; }

        /// <summary>
        /// 多机防撞10号机X坐标
        /// </summary>
        [DisplayName("多机防撞10号机X坐标")]
        public virtual decimal MultiX10 { get; set; }

        /// <summary>
        /// 多机防撞10号机Y坐标
        /// </summary>
        [DisplayName("多机防撞10号机Y坐标")]
        public virtual decimal MultiY10 { get; set; }

        /// <summary>
        /// 多机防撞10号机臂长
        /// </summary>
        [DisplayName("多机防撞10号机臂长")]
        public virtual decimal MultiFrontArmLength10 { get; set; }

        /// <summary>
        /// 多机防撞10号机尾臂长
        /// </summary>
        [DisplayName("多机防撞10号机尾臂长")]
        public virtual decimal MultiBackArmLength10 { get; set; }

        /// <summary>
        /// 多机防撞11号机存在
        /// </summary>
        [DisplayName("多机防撞11号机存在")]
        public virtual bool MultiExist11 { get; set; }

        /// <summary>
        /// 多机防撞11号机黑匣子厂家
        /// </summary>
        [DisplayName("多机防撞11号机黑匣子厂家")]
        public virtual string MultiHxzFactory11 { get; set; }

        /// <summary>
        /// 多机防撞11号机黑匣子编号
        /// </summary>
        [DisplayName("多机防撞11号机黑匣子编号")]
        public virtual string MultiHxzId11 { get; set; }

        /// <summary>
        /// 多机防撞11号机X坐标
        /// </summary>
        [DisplayName("多机防撞11号机X坐标")]
        public virtual decimal MultiX11 { get; set; }

        /// <summary>
        /// 多机防撞11号机Y坐标
        /// </summary>
        [DisplayName("多机防撞11号机Y坐标")]
        public virtual decimal MultiY11 { get; set; }

        /// <summary>
        /// 多机防撞11号机臂长
        /// </summary>
        [DisplayName("多机防撞11号机臂长")]
        public virtual decimal MultiFrontArmLength11 { get; set; }

        /// <summary>
        /// 多机防撞11号机尾臂长
        /// </summary>
        [DisplayName("多机防撞11号机尾臂长")]
        public virtual decimal MultiBackArmLength11 { get; set; }

        /// <summary>
        /// 多机防撞12号机存在
        /// </summary>
        [DisplayName("多机防撞12号机存在")]
        public virtual bool MultiExist12 { get; set; }

        /// <summary>
        /// 多机防撞12号机黑匣子厂家
        /// </summary>
        [DisplayName("多机防撞12号机黑匣子厂家")]
        public virtual string MultiHxzFactory12 { get; set; }

        /// <summary>
        /// 多机防撞12号机黑匣子编号
        /// </summary>
        [DisplayName("多机防撞12号机黑匣子编号")]
        public virtual string MultiHxzId12 { get; set; }

        /// <summary>
        /// 多机防撞12号机X坐标
        /// </summary>
        [DisplayName("多机防撞12号机X坐标")]
        public virtual decimal MultiX12 { get; set; }

        /// <summary>
        /// 多机防撞12号机Y坐标
        /// </summary>
        [DisplayName("多机防撞12号机Y坐标")]
        public virtual decimal MultiY12 { get; set; }

        /// <summary>
        /// 多机防撞12号机臂长
        /// </summary>
        [DisplayName("多机防撞12号机臂长")]
        public virtual decimal MultiFrontArmLength12 { get; set; }

        /// <summary>
        /// 多机防撞12号机尾臂长
        /// </summary>
        [DisplayName("多机防撞12号机尾臂长")]
        public virtual decimal MultiBackArmLength12 { get; set; }

        /// <summary>
        /// 多机防撞13号机存在
        /// </summary>
        [DisplayName("多机防撞13号机存在")]
        public virtual bool MultiExist13 { get; set; }

        /// <summary>
        /// 多机防撞13号机黑匣子厂家
        /// </summary>
        [DisplayName("多机防撞13号机黑匣子厂家")]
        public virtual string MultiHxzFactory13 { get; set; }

        /// <summary>
        /// 多机防撞13号机黑匣子编号
        /// </summary>
        [DisplayName("多机防撞13号机黑匣子编号")]
        public virtual string MultiHxzId13 { get; set; }

        /// <summary>
        /// 多机防撞13号机X坐标
        /// </summary>
        [DisplayName("多机防撞13号机X坐标")]
        public virtual decimal MultiX13 { get; set; }

        /// <summary>
        /// 多机防撞13号机Y坐标
        /// </summary>
        [DisplayName("多机防撞13号机Y坐标")]
        public virtual decimal MultiY13 { get; set; }

        /// <summary>
        /// 多机防撞13号机臂长
        /// </summary>
        [DisplayName("多机防撞13号机臂长")]
        public virtual decimal MultiFrontArmLength13 { get; set; }

        /// <summary>
        /// 多机防撞13号机尾臂长
        /// </summary>
        [DisplayName("多机防撞13号机尾臂长")]
        public virtual decimal MultiBackArmLength13 { get; set; }

        /// <summary>
        /// 多机防撞14号机存在
        /// </summary>
        [DisplayName("多机防撞14号机存在")]
        public virtual bool MultiExist14 { get; set; }

        /// <summary>
        /// 多机防撞14号机黑匣子厂家
        /// </summary>
        [DisplayName("多机防撞14号机黑匣子厂家")]
        public virtual string MultiHxzFactory14 { get; set; }

        /// <summary>
        /// 多机防撞14号机黑匣子编号
        /// </summary>
        [DisplayName("多机防撞14号机黑匣子编号")]
        public virtual string MultiHxzId14 { get; set; }

        /// <summary>
        /// 多机防撞14号机X坐标
        /// </summary>
        [DisplayName("多机防撞14号机X坐标")]
        public virtual decimal MultiX14 { get; set; }

        /// <summary>
        /// 多机防撞14号机Y坐标
        /// </summary>
        [DisplayName("多机防撞14号机Y坐标")]
        public virtual decimal MultiY14 { get; set; }

        /// <summary>
        /// 多机防撞14号机臂长
        /// </summary>
        [DisplayName("多机防撞14号机臂长")]
        public virtual decimal MultiFrontArmLength14 { get; set; }

        /// <summary>
        /// 多机防撞14号机尾臂长
        /// </summary>
        [DisplayName("多机防撞14号机尾臂长")]
        public virtual decimal MultiBackArmLength14 { get; set; }

        /// <summary>
        /// 多机防撞15号机存在
        /// </summary>
        [DisplayName("多机防撞15号机存在")]
        public virtual bool MultiExist15 { get; set; }

        /// <summary>
        /// 多机防撞15号机黑匣子厂家
        /// </summary>
        [DisplayName("多机防撞15号机黑匣子厂家")]
        public virtual string MultiHxzFactory15 { get; set; }

        /// <summary>
        /// 多机防撞15号机黑匣子编号
        /// </summary>
        [DisplayName("多机防撞15号机黑匣子编号")]
        public virtual string MultiHxzId15 { get; set; }

        /// <summary>
        /// 多机防撞15号机X坐标
        /// </summary>
        [DisplayName("多机防撞15号机X坐标")]
        public virtual decimal MultiX15 { get; set; }

        /// <summary>
        /// 多机防撞15号机Y坐标
        /// </summary>
        [DisplayName("多机防撞15号机Y坐标")]
        public virtual decimal MultiY15 { get; set; }

        /// <summary>
        /// 多机防撞15号机臂长
        /// </summary>
        [DisplayName("多机防撞15号机臂长")]
        public virtual decimal MultiFrontArmLength15 { get; set; }

        /// <summary>
        /// 多机防撞15号机尾臂长
        /// </summary>
        [DisplayName("多机防撞15号机尾臂长")]
        public virtual decimal MultiBackArmLength15 { get; set; }

        #endregion

        /// <summary>
        /// 转换为 TowerAlarmThreshold
        /// </summary>
        /// <returns></returns>
        public TowerAlarmThreshold ToThreshold()
        {
            // Starts from a TowerAlarmThreshold produced by the Convert extension from this
            // instance. Every list assignment below comes after it, so ForbidSuspendAs,
            // ForbidSuspendBs and Multis always end up with the values built here. ForbidEntrys is
            // replaced only when ForbidEntryExist is true.
            TowerAlarmThreshold threshold = this.Convert<TowerAlarmThreshold>();
            #region 位置设置

            // When the flag is false this block is skipped and ForbidEntrys keeps whatever the
            // conversion left there; it is not cleared.
            if (ForbidEntryExist)
            {
                // A one-element list: this request can describe at most one forbidden-entry
                // sector, and no slot index is set for it.
                threshold.ForbidEntrys = new List<TowerForbidEntry>() {
                    new TowerForbidEntry(){
                        // Angles are copied straight from the properties, without the name lookup
                        // used by the slot groups below, because there is only one sector.
                        StartAngle=ForbidEntryAngle0,
                        EndAngle=ForbidEntryAngle1
                    }
                };
            }

            // Builds a dictionary from this instance's public properties, keyed by property name.
            // This lets the loops below fetch a numbered slot by composing its name, such as
            // ForbidSuspend2Exist3. Values come back as object, which is why the flags are
            // compared with object.Equals rather than read as bool. The dictionary is built before
            // any slot is read, so it holds the property values as they are at this point.
            RouteValueDictionary values = new RouteValueDictionary(this);

            #region 禁吊A

            // Stays null until the first enabled slot is found. If no slot is enabled, the
            // threshold gets null rather than an empty list, so consumers of ForbidSuspendAs must
            // handle null.
            List<TowerForbidSuspendA> suspend_a = null;
            // The upper bound of 5 matches slots 0 to 4 declared above. A slot added as a new
            // property would be ignored until this bound is raised. Raising the bound without
            // adding properties just makes the missing names fail the key check, so those slots
            // are skipped.
            for (int i = 0; i < 5; i++)
            {
                // A slot counts only when its flag key exists and its value equals boxed true; a
                // value of any other type never matches. Example: with ForbidSuspend2Exist1 and
                // ForbidSuspend2Exist3 true and the rest false, iterations 1 and 3 add entries and
                // the others add nothing.
                if (values.ContainsKey($"ForbidSuspend2Exist{i}") && object.Equals(values[$"ForbidSuspend2Exist{i}"], true))
                {
                    if (suspend_a == null)
                    {
                        suspend_a = new List<TowerForbidSuspendA>();
                    }
                    // Index stores the slot number, not the position in the list: in the example
                    // above the list has two entries, with Index 1 and Index 3. An angle whose key
                    // is missing falls back to zero, and present values are converted through the
                    // ToDecimal extension.
                    suspend_a.Add(new TowerForbidSuspendA()
                    {
                        Index = i,
                        StartAngle = values.ContainsKey($"ForbidSuspend2Angle{i}0") ? values[$"ForbidSuspend2Angle{i}0"].ToDecimal() : decimal.Zero,
                        EndAngle = values.ContainsKey($"ForbidSuspend2Angle{i}1") ? values[$"ForbidSuspend2Angle{i}1"].ToDecimal() : decimal.Zero,
                    });
                }
            }
            // Always assigned, even when null, so any list the conversion produced for this member
            // is replaced.
            threshold.ForbidSuspendAs = suspend_a;

            #endregion

            #region 禁吊B

            // Same lazy pattern as the A group, so this is null when no ForbidSuspend4 slot is
            // enabled.
            List<TowerForbidSuspendB> suspend_b = null;
            // A bound of 5 covers ForbidSuspend4Exist0 to ForbidSuspend4Exist4.
            for (int i = 0; i < 5; i++)
            {
                // Only the ForbidSuspend4 flags are checked here; the ForbidSuspend2 flags have no
                // effect on this list.
                if (values.ContainsKey($"ForbidSuspend4Exist{i}") && object.Equals(values[$"ForbidSuspend4Exist{i}"], true))
                {
                    if (suspend_b == null)
                    {
                        suspend_b = new List<TowerForbidSuspendB>();
                    }
                    // Each entry copies four angle/range pairs, with point k of slot i read from
                    // ForbidSuspend4Angle{i}k and ForbidSuspend4Range{i}k. For slot 2, for
                    // example, Angle3 comes from ForbidSuspend4Angle23. A missing key gives zero
                    // for that one field and leaves the other points intact.
                    suspend_b.Add(new TowerForbidSuspendB()
                    {
                        Index = i,
                        Angle0 = values.ContainsKey($"ForbidSuspend4Angle{i}0") ? values[$"ForbidSuspend4Angle{i}0"].ToDecimal() : decimal.Zero,
                        Range0 = values.ContainsKey($"ForbidSuspend4Range{i}0") ? values[$"ForbidSuspend4Range{i}0"].ToDecimal() : decimal.Zero,
                        Angle1 = values.ContainsKey($"ForbidSuspend4Angle{i}1") ? values[$"ForbidSuspend4Angle{i}1"].ToDecimal() : decimal.Zero,
                        Range1 = values.ContainsKey($"ForbidSuspend4Range{i}1") ? values[$"ForbidSuspend4Range{i}1"].ToDecimal() : decimal.Zero,
                        Angle2 = values.ContainsKey($"ForbidSuspend4Angle{i}2") ? values[$"ForbidSuspend4Angle{i}2"].ToDecimal() : decimal.Zero,
                        Range2 = values.ContainsKey($"ForbidSuspend4Range{i}2") ? values[$"ForbidSuspend4Range{i}2"].ToDecimal() : decimal.Zero,
                        Angle3 = values.ContainsKey($"ForbidSuspend4Angle{i}3") ? values[$"ForbidSuspend4Angle{i}3"].ToDecimal() : decimal.Zero,
                        Range3 = values.ContainsKey($"ForbidSuspend4Range{i}3") ? values[$"ForbidSuspend4Range{i}3"].ToDecimal() : decimal.Zero,
                    });
                }
            }
            // Assigned unconditionally, so a null here overwrites whatever the conversion set.
            threshold.ForbidSuspendBs = suspend_b;

            #endregion

            #region 多机防撞

            // Collects the anti-collision neighbours. It is null when none of the sixteen
            // MultiExist flags is true.
            List<TowerMulti> multis = null;
            // A bound of 16 matches MultiExist0 to MultiExist15. The interpolation writes the
            // index without padding, so slot 1 is looked up as MultiX1, not MultiX01, and slot 12
            // as MultiX12.
            for (int i = 0; i < 16; i++)
            {
                // Only flagged neighbours are emitted. Example: MultiExist0 and MultiExist12 true
                // give two entries, with Index 0 and Index 12 in that order, and all other
                // neighbour properties are ignored even if filled. MultiNo and MultiChannel have
                // no slot index and are not read in this loop.
                if (values.ContainsKey($"MultiExist{i}") && object.Equals(values[$"MultiExist{i}"], true))
                {
                    if (multis == null)
                    {
                        multis = new List<TowerMulti>();
                    }
                    // String fields go through a null-conditional ToString with an empty-string
                    // fallback, so a null factory or id becomes an empty string rather than null.
                    // Numeric fields use ToDecimal, with zero when the key is missing, as in the
                    // forbid groups.
                    multis.Add(new TowerMulti()
                    {
                        Index = i,
                        HxzFactory = values.ContainsKey($"MultiHxzFactory{i}") ? values[$"MultiHxzFactory{i}"]?.ToString() ?? string.Empty : string.Empty,
                        HxzId = values.ContainsKey($"MultiHxzId{i}") ? values[$"MultiHxzId{i}"]?.ToString() ?? string.Empty : string.Empty,
                        X = values.ContainsKey($"MultiX{i}") ? values[$"MultiX{i}"].ToDecimal() : decimal.Zero,
                        Y = values.ContainsKey($"MultiY{i}") ? values[$"MultiY{i}"].ToDecimal() : decimal.Zero,
                        FrontArmLength = values.ContainsKey($"MultiFrontArmLength{i}") ? values[$"MultiFrontArmLength{i}"].ToDecimal() : decimal.Zero,
                        BackArmLength = values.ContainsKey($"MultiBackArmLength{i}") ? values[$"MultiBackArmLength{i}"].ToDecimal() : decimal.Zero
                    });
                }
            }
            // Assigned unconditionally, like the other lists, so null here means no neighbour slot
            // was enabled.
            threshold.Multis = multis;

            #endregion

            #endregion
            // Returns the converted threshold with the slot lists attached. The lists are created
            // fresh on each call, so calling ToThreshold twice yields separate list instances.
            return threshold;
        }
    }
}

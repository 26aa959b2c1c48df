// Stands in for the VelraTro platform: the device records that the LorviTix plug-in reads, fills and stores.
using System;
using System.Collections.Generic;

namespace VelraTro.Security.Model
{
    /// <summary>Anything a hardware service takes or gives.</summary>
    public interface IHardwareEntity { }

    public enum DeviceType { Tower, Lifter, HighFormwork }

    public enum AlarmLevel { None, Warning, Alarm }

    public class DeviceModel
    {
        public DeviceType DeviceType { get; set; }

        public string ProducerCode { get; set; }
    }

    public class PullDataRequest : IHardwareEntity
    {
        public string ProjectId { get; set; }

        public string Channel { get; set; }

        public DateTime LatestTime { get; set; }
    }

    /// <summary>A device the platform knows, with its lease.</summary>
    public abstract class BaseDevice : IHardwareEntity
    {
        public string Channel { get; set; }

        public DateTime LeaseStartDate { get; set; }

        public DateTime LeaseEndDate { get; set; }

        public string LeasePhone { get; set; }

        public string StationPhone { get; set; }

        public string WorkPhone { get; set; }
    }

    public class Tower : BaseDevice { }

    public class Lifter : BaseDevice { }

    public abstract class BaseDriver : IHardwareEntity
    {
        public long Id { get; set; }

        public string Name { get; set; }

        public string Avatar { get; set; }

        public string IDCardNum { get; set; }

        public int Gender { get; set; }
    }

    public class TowerDriver : BaseDriver { }

    public class LifterDriver : BaseDriver { }

    #region Tower

    public class BaseTowerItem : IHardwareEntity
    {
        public string Channel { get; set; }

        public DateTime Time { get; set; }
    }

    public class TowerBaseItem : BaseTowerItem { }

    public class TowerItem : TowerBaseItem
    {
        public IList<TowerMultiData> Multis { get; set; }
    }

    public class TowerMultiData
    {
        public int Index { get; set; }

        public bool Online { get; set; }

        public decimal Range { get; set; }

        public decimal Angle { get; set; }

        public AlarmLevel Alarm { get; set; }
    }

    public class BaseTowerAlarmThreshold : IHardwareEntity
    {
        public string Channel { get; set; }
    }

    public class TowerAlarmThreshold : BaseTowerAlarmThreshold
    {
        public IList<TowerForbidEntry> ForbidEntrys { get; set; }

        public IList<TowerForbidSuspendA> ForbidSuspendAs { get; set; }

        public IList<TowerForbidSuspendB> ForbidSuspendBs { get; set; }

        public IList<TowerMulti> Multis { get; set; }
    }

    public class TowerForbidEntry
    {
        public decimal StartAngle { get; set; }

        public decimal EndAngle { get; set; }
    }

    public class TowerForbidSuspendA : TowerForbidEntry
    {
        public int Index { get; set; }
    }

    public class TowerForbidSuspendB
    {
        public int Index { get; set; }
        public decimal Angle0 { get; set; }
        public decimal Range0 { get; set; }
        public decimal Angle1 { get; set; }
        public decimal Range1 { get; set; }
        public decimal Angle2 { get; set; }
        public decimal Range2 { get; set; }
        public decimal Angle3 { get; set; }
        public decimal Range3 { get; set; }
    }

    public class TowerMulti
    {
        public int Index { get; set; }
        public string HxzFactory { get; set; }
        public string HxzId { get; set; }
        public decimal X { get; set; }
        public decimal Y { get; set; }
        public decimal FrontArmLength { get; set; }
        public decimal BackArmLength { get; set; }
    }

    public class TowerWorkLog : IHardwareEntity
    {
        public string Channel { get; set; }
    }

    public class TowerAlarmLog : IHardwareEntity
    {
        public string Channel { get; set; }
    }

    public class TowerAlarmStatusChangeLog : IHardwareEntity
    {
        public string Channel { get; set; }
    }

    public class TowerDriverCheckInLog : IHardwareEntity
    {
        public virtual string Channel { get; set; }

        public virtual string IDCardNum { get; set; }

        public virtual string OperName { get; set; }
    }

    #endregion

    #region Lifter

    public class BaseLifterItem : IHardwareEntity
    {
        public string Channel { get; set; }

        public DateTime Time { get; set; }
    }

    public class LifterItem : BaseLifterItem { }

    public class LifterWorkLog : IHardwareEntity
    {
        public string Channel { get; set; }
    }

    public class LifterAlarmLog : IHardwareEntity
    {
        public string Channel { get; set; }
    }

    public class LifterAlarmThreshold : IHardwareEntity
    {
        public string Channel { get; set; }
    }

    public class LifterImageLog : IHardwareEntity
    {
        public string Channel { get; set; }

        public virtual DateTime Time { get; set; }
    }

    public class LifterDriverCheckInLog : IHardwareEntity
    {
        public string Channel { get; set; }

        public string IDCardNum { get; set; }

        public string OperName { get; set; }
    }

    #endregion

    #region HighFormwork

    public class HighFormworkType : IHardwareEntity
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Unit { get; set; }
        public string Abbr { get; set; }
        public string ProviderName { get; set; }
    }

    public class HighFormworkSensor : IHardwareEntity
    {
        public string Channel { get; set; }
        public string Name { get; set; }
        public string ChannelNo { get; set; }
        public string NetAddress { get; set; }
        public int TypeId { get; set; }
        public string TypeName { get; set; }
        public decimal WarnValue { get; set; }
        public decimal AlarmValue { get; set; }
        public decimal Value { get; set; }
        public decimal Voltage { get; set; }
        public string ProviderName { get; set; }
        public string Producer { get; set; }
        public string Model { get; set; }
        public string ProjectId { get; set; }
        public DateTime DateTime { get; set; }
    }

    #endregion
}

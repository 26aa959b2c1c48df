using VelraTro.Model;
using Newtonsoft.Json;
using System;

namespace VelraTro.Security.Hardware.LorviTix.Response
{
    /// <summary>
    /// The default LockFlag is '1', so any reply that does not set it tells the crane to lock.
    /// Intervals are in seconds.
    /// </summary>
    public class LoginDataCraneResponse : IResponse
    {
        /// <summary>
        /// 设备厂家
        /// </summary>
        public string HxzFactory { get; set; }

        /// <summary>
        /// 设备编码
        /// </summary>
        public string HxzId { get; set; }

        /// <summary>
        /// 流水号
        /// </summary>
        public string RecordId { get; set; }

        /// <summary>
        /// 服务器时间
        /// </summary>
        public string ServerTime => DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

        /// <summary>
        /// 租赁备案起始日期
        /// </summary>
        public string LeaseStartDate { get; set; }

        /// <summary>
        /// 租赁备案终止日期
        /// </summary>
        public string LeaseEndDate { get; set; }

        /// <summary>
        /// 租赁人员电话号码
        /// </summary>
        public string LeasePhone { get; set; }

        /// <summary>
        /// 塔机站长电话号码
        /// </summary>
        public string StationPhone { get; set; }

        /// <summary>
        /// 塔机作业人员电话号码
        /// </summary>
        public string WorkPhone { get; set; }

        /// <summary>
        /// 服务器 IP 地址
        /// </summary>
        public string ServerIp { get; set; }

        /// <summary>
        /// 服务器端口号
        /// </summary>
        public string ServerPort { get; set; }

        /// <summary>
        /// 心跳包发送间隔(s)
        /// </summary>
        public int HeartBeatInterval { get; set; } = 30;

        /// <summary>
        /// 作业数据上传间隔(s)
        /// </summary>
        public int WorkInterval { get; set; } = 10;

        /// <summary>
        /// 作业结束数据上传间隔(s)
        /// </summary>
        public int NoWorkInterval { get; set; } = 60;

        /// <summary>
        /// 异常恢复数据上传间隔(s)
        /// </summary>
        public int ErrorDelay { get; set; } = 90;

        /// <summary>
        /// 强制闭锁标志(0 正常、1 上锁)
        /// </summary>
        public char LockFlag { get; set; } = '1';

        /// <summary>
        /// 备案状态(0 正常、1 过期)
        /// </summary>
        public char LeaseFlag { get; set; } = '0';

        /// <summary>
        /// 载重参数调节器设置状态(0 正常、1 故障或未设置)
        /// </summary>
        public char WeightSetError { get; set; } = '0';

        /// <summary>
        /// 风速参数调节器设置状态(0 正常、1 故障或未设置)
        /// </summary>
        public char WindSpeedSetError { get; set; } = '0';

        /// <summary>
        /// 幅度参数调节器设置状态(0 正常、1 故障或未设置)
        /// </summary>
        public char RangeSetError { get; set; } = '0';

        /// <summary>
        /// 高度参数调节器设置状态(0 正常、1 故障或未设置)
        /// </summary>
        public char HeightSetError { get; set; } = '0';

        /// <summary>
        /// 幅度纠偏参数调节器设置状态(0 正常、1 故障或未设置)
        /// </summary>
        public char AngleSetError { get; set; } = '0';

        /// <summary>
        /// 倾角参数调节器设置状态(0 正常、1 故障或未设置)
        /// </summary>
        public char ObliguitySetError { get; set; } = '0';

        /// <summary>
        /// GPS 地址参数调节器设置状态(0 正常、1 故障或未设置)
        /// </summary>
        public char GpsSetError { get; set; } = '0';

        /// <summary>
        /// ID 号参数调节器设置状态(0 正常、1 故障或未设置)
        /// </summary>
        public char IdSetError { get; set; } = '0';
    }
}

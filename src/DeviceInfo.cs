namespace VelraTro.Security.Hardware.LorviTix
{
    public class DeviceInfo
    {
        /// <summary>
        /// 产品类型
        /// </summary>
        public string ProdType { get; set; }

        /// <summary>
        /// 产品名称
        /// </summary>
        public string ProdName { get; set; }

        /// <summary>
        /// 设备（箱）ID
        /// </summary>
        public string DeviceId { get; set; }

        /// <summary>
        /// UTC YYYYMMDDHHmmss
        /// </summary>
        public long SyncTime { get; set; }
    }
}

namespace VelraTro.Security.Hardware.LorviTix
{
    /// <summary>
    /// 常量
    /// </summary>
    internal static class Constant
    {
        /// <summary>
        /// 供应商名
        /// </summary>
        internal const string ProviderName = "LorviTix";

        /// <summary>
        /// 监测云的 HttpClient 名
        /// </summary>
        internal const string CONFIG_HTTP_NAME = "LorviTix.Monitor";

        /// <summary>
        /// 监测云的接口名
        /// </summary>
        internal const string LORVITIX_SENSORTYPE = "custom_gzm_sensortype";
        /// <summary>
        /// These values are literal interface names on the monitoring cloud. Changing the spelling
        /// changes which interface a caller names.
        /// </summary>
        internal const string LORVITIX_TABLET = "custom_gzm_tablet";
        internal const string LORVITIX_SENSOR = "custom_gzm_sensor";
        internal const string LORVITIX_SENSORDATA = "custom_gzm_sensordata";
    }
}

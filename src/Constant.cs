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
    }
}

namespace VelraTro.Security.Hardware.LorviTix.Response
{
    /// <summary>
    /// Codes of Result.Status.
    /// </summary>
    public static class Status
    {
        public const int Success = 0;

        public const int Fail = 1;
    }
}

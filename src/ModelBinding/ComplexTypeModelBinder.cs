using VelraTro.Security;
using Microsoft.Extensions.Logging;
using System;
using System.Linq;
using System.Reflection;
using System.Text;

namespace VelraTro.Security.Hardware.LorviTix.ModelBinding
{
    /// <summary>
    /// Splits an upload into a text part and a binary part, separated by the first zero byte.
    /// </summary>
    public class ComplexTypeModelBinder : Security.ModelBinding.ComplexTypeModelBinder
    {
        private readonly ILogger _logger;

        public ComplexTypeModelBinder(ParameterInfo parameterInfo, IContentSerializer contentSerializer, ILoggerFactory loggerFactory) : base(parameterInfo, contentSerializer)
        {
            _logger = loggerFactory.CreateLogger<ComplexTypeModelBinder>();
        }

        /// <summary>
        /// The text before the zero is decoded with the given encoding. The remainder is treated as
        /// Base64 text and decoded to bytes. Without a zero the whole buffer is text.
        /// </summary>
        public override (string, byte[]) ConvertStream(byte[] buffer, Encoding encoding)
        {
            var index = Array.IndexOf(buffer, (byte)0);
            if (index < 0) index = buffer.Length;
            var start = encoding.GetString(buffer, 0, index);
            // The separator byte itself is dropped from both parts.
            var end = buffer.Skip(index + 1).ToArray();

            try
            {
                // If the remainder is not valid Base64, the error is logged and the raw bytes
                // after the separator are returned unchanged.
                end = Convert.FromBase64String(encoding.GetString(end));
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, ex.Message);
            }
            return (start, end);
        }
    }
}

/*
 * An envelope whose params stay an untyped dictionary of name-value pairs.
 */
using System.Collections.Generic;

namespace VelraTro.Security.Hardware.LorviTix.Request
{
    public class DefaultRequest : BaseRequest<IDictionary<string, object>>
    { }
}

using System;

namespace Meldanix.Common.Core
{
    /// <summary>
    /// Session security overrides that a security override delegation token carries
    /// (see SecurityOverrideContextData), stored with it as an Int64.
    /// </summary>
    [Flags]
    public enum SessionSecurityOverride
    {
        None = 0,
        ImportFile = 1 << 0,
        OverrideKeywordTypeSecurity = 1 << 1,
    }
}

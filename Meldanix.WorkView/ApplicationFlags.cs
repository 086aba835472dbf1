#pragma warning disable CS1591

namespace Meldanix.WorkView
{
    /// <summary>
    /// Defines the flags associated with a
    /// <see cref="Meldanix.WorkView.Application"/> object.
    /// </summary>
    public enum ApplicationFlags
    {
        /// <summary>
        /// This type has no Flags attribute and no zero member, yet its values are distinct bits:
        /// 0x1 and 0x1 &lt;&lt; 1 = 2, so both set is 3.
        /// </summary>
        ExposeToReportingDashboards = 0x1,
        PasswordProtect = 0x1 << 1,
        // The name the configuration repository (120) reads this bit under.
        UserPasswordProtected = PasswordProtect,
        // Set while the application's configuration is locked for a change; no caller or data
        // shows its bit, so it takes the next unused one.
        ConfigurationLocked = 0x1 << 2,
        // The name the configuration repository's application lock check (017) reads this bit under.
        Protected = PasswordProtect,
        // The name the application configuration locking (017) reads this bit under.
        ApplicationConfigurationLocking = ConfigurationLocked,
    }
}

namespace Meldanix.Core.License;

/// <summary>
/// Billing level of a license.
/// </summary>
public enum BillingType
{
    /// <summary>
    /// Zero makes ReadOnly the default, the least access, when nothing is set.
    /// </summary>
    ReadOnly = 0,
    Contribute = 1,
    FullAccess = 2,
}

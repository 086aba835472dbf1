namespace Meldanix.Core.License;

/// <summary>
/// Kind of a license entry.
/// </summary>
public enum LicenseEntryType
{
    /// <summary>
    /// Zero means no entry type is set.
    /// </summary>
    None = 0,
    WebServicePublishing = 1,
    ExternalAccessClient = 2,
    ICAP = 3,
    EnterpriseWebServicesPublishing = 4,
    WebServicesPublishing = 5,
    WspEnterprise = 6,
}

/*
 * Lists license entry kinds; zero means no entry type was assigned.
 */
namespace Meldanix.Integrations.Server
{
    public enum LicenseEntryType
    {
        None = 0,
        WebServicePublishing = 1,
        ExternalAccessClient = 2,
    }
}

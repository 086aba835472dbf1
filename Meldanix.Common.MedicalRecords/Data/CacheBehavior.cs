/*
 * Gives the cache behavior argument of CoreSettingAttribute: None (0) or Inherit (1).
 */
namespace Meldanix.Common.MedicalRecords.Data
{
    public enum CacheBehavior
    {
        None,
        Inherit
    }
}

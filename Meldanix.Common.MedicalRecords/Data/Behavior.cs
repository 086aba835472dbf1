/*
 * Gives the behavior argument of CoreSettingAttribute: None (0, the default) or Runtime (1).
 */
namespace Meldanix.Common.MedicalRecords.Data
{
    public enum Behavior
    {
        None,
        Runtime
    }
}

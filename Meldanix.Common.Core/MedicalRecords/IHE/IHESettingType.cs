/*
 * The type ISetting and IHESettingModel carry for a setting; it declares no named members.
 */
namespace Meldanix.Common.Core.MedicalRecords.IHE
{
    public enum IHESettingType
    {

    }
}

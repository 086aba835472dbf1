using Meldanix.Common.Core.MedicalRecords.IHE;

namespace Meldanix.Common.Core.MedicalRecords.IHE.Model.Interfaces
{
    /// <summary>An IHE setting of a community.</summary>
    public interface ISetting
    {
        IHESettingType Type { get; }
    }
}

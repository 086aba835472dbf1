using Meldanix.Common.Core.MedicalRecords.IHE.Model.Interfaces;

namespace Meldanix.Common.Core.MedicalRecords.IHE
{
    /// <summary>An IHE setting of a community, as a plain model.</summary>
    public class IHESettingModel
    {
        public IHESettingModel(ISetting setting)
        {
            Type = setting.Type;
        }

        public IHESettingType Type { get; set; }
    }
}

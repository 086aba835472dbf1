using System.Collections.Generic;

namespace Meldanix.Common.Core.MedicalRecords.ROI.Models
{
    /// <summary>The documents of a release of information request to save to files, in order.</summary>
    public class SaveToFileModelList : List<SaveToFileModel>
    {
    }
}

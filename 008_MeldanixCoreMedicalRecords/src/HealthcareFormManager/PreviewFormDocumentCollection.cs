namespace Meldanix.Core.MedicalRecords.HealthcareFormManager
{
    /// <summary>
    /// collection of PreviewFormDocument objects
    /// </summary>
    public class PreviewFormDocumentCollection : System.Collections.ObjectModel.Collection<PreviewFormDocument>
    {
        //NOTE: This class exists to create a specialized collection which can hold our new PreviewFormDocument object
    }

}

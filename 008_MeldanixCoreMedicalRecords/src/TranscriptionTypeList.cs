namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// A list of types of transcriptions.
    /// </summary>
    public class TranscriptionTypeList : Meldanix.Data.Legacy.DataObjectList<TranscriptionType>
    {
        /// <summary>
        /// Initializes a new instance of TranscriptionTypeList.
        /// </summary>
        public TranscriptionTypeList()
        : base()
        {
            // intentionally not logging interop logging due to coreobject comparison
        }     
    }
}

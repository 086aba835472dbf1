namespace Meldanix.Common.DataCapture.Classification
{
    /// <summary>
    /// How many documents of a classifier document type (by its GUID) held a key phrase that a
    /// hint tool learned.
    /// </summary>
    public class ClassifyNBCount
    {
        public ClassifyNBCount(string docTypeGuid, string keyphrase, long numberOfDocuments)
        {
            DocTypeGuid = docTypeGuid;
            Keyphrase = keyphrase;
            NumberOfDocuments = numberOfDocuments;
        }

        public string DocTypeGuid { get; private set; }

        public string Keyphrase { get; private set; }

        public long NumberOfDocuments { get; private set; }
    }
}

namespace Meldanix.Common.Core
{
    /// <summary>
    /// The options of a QA image quality step. Values chosen here (distinct codes): the stored codes are not known.
    /// </summary>
    public enum BatchDocumentQAImageQualityAction : long
    {
        DocRunTimeException = 1,
        SecondaryQueueCopy = 2,
    }
}

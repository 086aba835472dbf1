namespace Meldanix.Common.Core
{
    /// <summary>
    /// The options of an intelligent capture step. Values chosen here (distinct codes): the stored codes are not known.
    /// </summary>
    public enum BatchDocumentIntelligentCaptureAction : long
    {
        DisableDocSep = 1,
        RequireVerification = 2,
        SkipVerification = 3,
    }
}

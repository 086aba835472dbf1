namespace Meldanix.Common.Core
{
    /// <summary>
    /// Options of a step that the batch action rules read (metadata access, QA sampling). Values chosen here (distinct codes): the stored codes are not known.
    /// </summary>
    public enum BatchDocumentActionSetting : long
    {
        CanEditMetadataNow = 1,
        CanViewMetadataNow = 2,
        QACoinToss = 3,
    }
}

namespace Meldanix.Common.Core
{
    /// <summary>
    /// The cover page options of a page processing step (blank and patch pages). Values chosen here (distinct codes): the stored codes are not known.
    /// </summary>
    public enum BatchDocumentProcessActionCover : long
    {
        DiscardBlankPage = 1,
        DiscardPatchPage = 2,
        DiscardPatchPageBack = 3,
        MaintainBlankPages = 4,
        SeparateOnBlankPage = 5,
        SeparateOnPatchPage = 6,
    }
}

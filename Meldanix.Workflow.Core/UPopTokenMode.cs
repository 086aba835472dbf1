namespace Meldanix.Workflow.Core
{
    /// <summary>
    /// Which item a %UPOP token's link pops and what the link shows (its M argument); a token
    /// without M pops the item itself.
    /// </summary>
    public enum UPopTokenMode
    {
        PopupItem,
        PopupItemLinkText,
        UseUPopItem,
        UseUPopItemLinkText
    }
}

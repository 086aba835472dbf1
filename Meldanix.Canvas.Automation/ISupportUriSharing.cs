namespace Meldanix.Canvas.Automation
{
    /// <summary>
    /// An action that can also be shared as an onbase:// link.
    /// </summary>
    public interface ISupportUriSharing
    {
        /// <summary>
        /// The complete link for this action, with its signature.
        /// </summary>
        string ResolveUri();
    }
}

namespace Meldanix.WorkView
{
    /// <summary>
    /// Specifies how objects within the content repository should be treated
    /// </summary>
    public enum ContentDeleteAction
    {
        /// <summary>
        /// Move the object from its current location.
        /// </summary>
        Move = 0,

        /// <summary>
        /// Delete the content object permanently.
        /// </summary>
        Delete = 1
    }
}

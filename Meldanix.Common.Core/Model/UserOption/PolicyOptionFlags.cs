namespace Meldanix.Common.Core.Model.UserOption
{
    /// <summary>
    /// Flags of a user option within a user option policy (cvspolicyoption.flags).
    /// </summary>
    [System.Flags]
    public enum PolicyOptionFlags : long
    {
        None = 0,
        /// <summary>The policy's value is applied even where the user changed the option.</summary>
        ReadOnlyOption = 1
    }
}

namespace Meldanix
{
    /// <summary>
    /// What a session user override puts in place of the session's own user.
    /// </summary>
    public interface IOverrideSessionUserProperties
    {
        /// <summary>
        /// The user the session acts as while the override is open.
        /// </summary>
        IUser User { get; }
    }
}

namespace Meldanix
{
    /// <summary>
    /// Describes the user that a session acts as while a user override is in force.
    /// </summary>
    public interface IOverrideSessionUserProperties
    {
    }
}

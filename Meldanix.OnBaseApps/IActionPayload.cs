namespace Meldanix.OnBaseApps
{
    /// <summary>
    /// The payload of a state store action of a flex application, serialized with the action.
    /// </summary>
    public interface IActionPayload
    {
    }
}

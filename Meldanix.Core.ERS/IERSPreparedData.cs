namespace Meldanix.Core.ERS
{
    /// <summary>
    /// What a message generator's PrepareData gathers for its own GenerateMessages; each generator
    /// casts it back to its own type.
    /// </summary>
    public interface IERSPreparedData
    {
    }
}

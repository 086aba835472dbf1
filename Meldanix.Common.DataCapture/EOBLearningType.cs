namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// What an EOB learned-data submission teaches the data capture server; the client sends it as a number.
    /// </summary>
    public enum EOBLearningType : long
    {
    }
}

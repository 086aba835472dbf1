namespace PIM
{
    /// <summary>
    /// The outcome an isolated process writes back on a packet: whether the command failed, and
    /// the failure's message.
    /// </summary>
    public class TransmissionResponse
    {
        public bool Error { get; set; }

        public string Exception { get; set; }
    }
}

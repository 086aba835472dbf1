namespace PIM
{
    /// <summary>
    /// The base of every packet sent to and from an isolated process.
    /// </summary>
    public class TransmissionPacket
    {
        public TransmissionPacket()
        {
            Response = new TransmissionResponse();
        }

        /// <summary>
        /// Set by the isolated process when the command it ran failed.
        /// </summary>
        public TransmissionResponse Response { get; set; }
    }
}

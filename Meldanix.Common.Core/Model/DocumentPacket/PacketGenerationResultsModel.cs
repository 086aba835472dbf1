namespace Meldanix.Common.Core.Model.DocumentPacket
{
    /// <summary>
    /// The result of a packet generation sent to the client: the generated packet document's id,
    /// and whether the user may view that document.
    /// </summary>
    public class PacketGenerationResultsModel : ModelBase
    {
        public long DocId
        {
            get { return GetValue<long>("DocId"); }
            set { SetValue("DocId", value); }
        }
        public bool UserCanViewGeneratedPacket
        {
            get { return GetValue<bool>("UserCanViewGeneratedPacket"); }
            set { SetValue("UserCanViewGeneratedPacket", value); }
        }
    }
}

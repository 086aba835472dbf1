namespace Meldanix.Core
{
    /// <summary>
    /// PDF is the only packet storage type, and it is zero, so a default-initialized value means
    /// PDF.
    /// </summary>
    public enum DocumentPacketStorageType
    {
        PDF = 0,        //our only document packet type for now
        Binary = PDF    //the name the packet builder (029) sets
    }
}

namespace Meldanix.Core.ERS.Data
{
    //A blind that is generic with respect to the type of external listener service being used.
    public struct ERSData
    {
        public object Data { get; set; }
    }
}

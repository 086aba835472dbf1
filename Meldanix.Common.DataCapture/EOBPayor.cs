namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// The payor an EOB record was identified as coming from.
    /// </summary>
    public class EOBPayor
    {
        public long PayorItemnum { get; set; }
    }
}

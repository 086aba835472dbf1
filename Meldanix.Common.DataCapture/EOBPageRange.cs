namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// The pages of a document that an EOB record or claim spans.
    /// </summary>
    public class EOBPageRange
    {
        public long FirstPage { get; set; }

        public long PageCount { get; set; }
    }
}

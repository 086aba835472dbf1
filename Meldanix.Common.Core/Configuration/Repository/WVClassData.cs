namespace Meldanix.Common.Core.Configuration.Repository
{
    /// <summary>
    /// Extra data of a WorkView class: the class attributes whose ID differs from their
    /// attribute's ID. The two arrays are parallel: the class attribute at a position maps to the
    /// attribute at the same position.
    /// </summary>
    public class WVClassData
    {
        public long[] MisMatchedClassAttibuteIDs { get; set; }

        public long[] MisMatchedAttributeIDs { get; set; }
    }
}

namespace Meldanix.WorkView.Core.Mobile
{
    /// <summary>
    /// This interface should be utilized for implementing the interface to the List&lt;IMobileFABProp&gt; in the IMobileFAB
    /// It wraps the MobileFABProperty property to have it's value changed and flags changed
    /// </summary>
    public interface IMobileFABProp
    {
        /// <summary>
        /// Bit flags stored with the property value; the member alone does not define what each bit
        /// means.
        /// </summary>
        long Flags { get; set; }
        long MobileFABId { get; set; }
        MobileFABProperty MobileFABProperty { get; set; }
        string Value { get; set; }
    }
}

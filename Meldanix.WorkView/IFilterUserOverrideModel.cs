/*
 * Settable column override values, as IFilterUserOverride.ToModel returns them, with Visible as a
 * bool rather than a long.
 */
namespace Meldanix.WorkView
{ 
    public interface IFilterUserOverrideModel
    {
        long ColumnWidth { get; set; }
        long FilterViewAttributeID { get; set; }
        FilterViewAttributeFlags Flags { get; set; }
        long GroupNum { get; set; }
        long SequenceNum { get; set; }
        long SortNum { get; set; }
        bool Visible { get; set; }
    }
}

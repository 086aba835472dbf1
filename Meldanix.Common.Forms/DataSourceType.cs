/*
 * The kinds of data source a form's instances are kept in.
 */
namespace Meldanix.Common.Forms
{
    public enum DataSourceType
    {
        LocalForm,
        IndexedRecord,
        Item,
        RULE
    }
}

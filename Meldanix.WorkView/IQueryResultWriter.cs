/*
 * Declares a sink that receives filter query results piece by piece, such as query and class
 * information, display columns, and row data keyed by column ID.
 */
namespace Meldanix.WorkView
{
    /// <summary>
    /// Start and End calls pair up by name, but this interface itself enforces no order between
    /// them.
    /// </summary>
    public interface IQueryResultWriter
    {
        void WriteDisplayColumn(IFilterDisplayColumn column);
        void WriteEndDisplayColumns();
        void WriteEndQueryResults();
        void WriteEndResultRow();
        void WriteFilterClassInformation(long filterID, long classID, string className);
        void WriteFilterQueryInfo(long resultCount, long pageSize, long currrentPage, bool showingfulltextattributes);
        void WriteResultCompositeKey(object compositeKey);
        void WriteResultDeleteObjectID(object objectID);
        void WriteResultObjectID(object objectID);
        void WriteResultValue(long columnID, string value);
        void WriteStartDisplayColumns();
        void WriteStartQueryResults();
        void WriteStartResultRow();
    }
}

/*
 * Names the Perceptive Content column IDs that GetViewDocuments asks for in each view query, plus
 * the prefix that marks keyword names that have no alias.
 */
namespace Meldanix.WorkView.Core.UniversalDocument.PerceptiveContent
{
    public class ColumnConstants
    {
        internal const string PC_KEYWORD_OPTIONAL_PREFIX = "PC-"; //Perceptive Content has a prefix for keywords names when no alias is set
        /// <summary>
        /// Each ID is a string because GetViewDocuments writes it verbatim, inside quotes, as the
        /// id of a JSON column selector.
        /// </summary>
        internal const string DRAWER_COLUMNID = "0";
        internal const string FIELD1_COLUMNID = "1";
        internal const string FIELD2_COLUMNID = "2";
        internal const string FIELD3_COLUMNID = "3";
        internal const string FIELD4_COLUMNID = "4";
        internal const string FIELD5_COLUMNID = "5";
        internal const string DOCTYPE_COLUMNID = "6";
        internal const string DOCUMENTID_COLUMNID = "8";
        internal const string CREATEDBY_COLUMNID = "13";
        internal const string CREATEDATE_COLUMNID = "14";
        internal const string MODIFIEDBY_COLUMNID = "15";
        internal const string MODIFIEDDATE_COLUMNID = "16";
        internal const string DOCUMENTNAME_COLUMNID = "58";
    }
}

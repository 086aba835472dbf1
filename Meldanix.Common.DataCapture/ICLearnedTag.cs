/*
 * Wraps an aitagstats row. VendorNum reads the ailayoutnum column, which the other learned classes
 * expose as VendorID. The tag text and aggregate GUID are held as plain strings.
 */
using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// A tag learned for a keyword type of a vendor: one row of the aitagstats table.
    /// </summary>
    public class ICLearnedTag : CoreDataObjectContainerDataSourceBased<aitagstats>
    {
        public ICLearnedTag() { }

        public long VendorNum
        {
            get { return base.dataObject.ailayoutnum; }
            set { base.dataObject.ailayoutnum = value; }
        }

        public long KeywordTypeID
        {
            get { return base.dataObject.keytypenum; }
            set { base.dataObject.keytypenum = value; }
        }

        public string TagText
        {
            get { return base.dataObject.keywordtexttag; }
            set { base.dataObject.keywordtexttag = value; }
        }

        /// <summary>
        /// Holds the aggregateguid column as text; nothing here parses it or checks that it is a
        /// GUID.
        /// </summary>
        public string Guid
        {
            get { return base.dataObject.aggregateguid; }
            set { base.dataObject.aggregateguid = value; }
        }
    }
}

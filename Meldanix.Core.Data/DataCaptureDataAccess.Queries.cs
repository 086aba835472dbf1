/*
 * Builds every query that this part of DataCaptureDataAccess runs against the capture, OCR, ERP,
 * supplier-layout, keyword-mapping, EOB and OCR-log tables, as static fields made once by the
 * fluent Select, Update and Delete builders. Each field is an IQuery or IModifierQuery that
 * methods elsewhere in the class execute by binding one argument to each Value placeholder.
 * ConstantValue filters are fixed in the SQL and take no argument. Because the fields are static,
 * all instances and threads share the same query objects. The static lock object and the two
 * minimum-date fields are also shared across the class, so the code that uses them must keep them
 * consistent.
 */
using System;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
namespace Meldanix.Core.Data
{
    public partial class DataCaptureDataAccess : DataAccessBase
    {
        #region Fields
        /// <summary>
        /// Lowest date SQL Server's datetime type accepts; earlier DateTime values cannot be stored
        /// in a datetime column.
        /// </summary>
        private static readonly DateTime DATABASE_MIN_DATETIME = new DateTime(1753, 1, 1);

        // Value that represents an invalid or unset ERP configuration {AIERPNUM}. This is also used as the ERP configuration for AP managed documents (in the scanq table)
        // this also matches the SQL CONSTRAINT that is enforced for the table (<> -1 != 0)
        private static readonly long ERP_CONFIGURATION_UNSET_VALUE = default;

        // We must lock on all accesses to the batch sequence number object because multiple threads could access it
        // so we only issue one "as of" read for each value.
        private static readonly object _batchSeqLock = new object();
        /// <summary>
        /// Holds the same date as DATABASE_MIN_DATETIME; any change to one has to be made to the
        /// other as well, or the two lower bounds will differ.
        /// </summary>
        private static DateTime MIN_DATETIME = new DateTime
            (1753, 1, 1); // MIN value for SqlDateTime

        #endregion Fields

        #region Configuration Options Static Queries
        /// <summary>
        /// Each of these queries is built once and shared across calls. Each Value placeholder is
        /// bound in order at execution time.
        /// </summary>
        private readonly static IQuery _getConfigurationOptionById = Select
           .From<aiconfigdata>()
           .Where.Column(aiconfigdata.Columns.AICONFIGNUM).Equals.Value
           .EndQuery;

        /// <summary>
        /// Takes the same single AICONFIGNUM argument as the aiconfigdata lookup above. Running
        /// both with one id gives the option data and its aiconfigxitem rows.
        /// </summary>
        private readonly static IQuery _getConfigurationOptionItemById = Select
           .From<aiconfigxitem>()
           .Where.Column(aiconfigxitem.Columns.AICONFIGNUM).Equals.Value
           .EndQuery;

        /// <summary>
        /// Only the product flag is bound. The two constants keep rows tied to a document type but
        /// not to a key type. For example, item type 5 with key type 0 is returned, item type 5
        /// with key type 3 is dropped, and item type 0 is dropped.
        /// </summary>
        private static readonly IQuery _getAllDocTypeConfigurationOptionsByProduct = Select
           .From<aiconfigdata>().InnerJoin<aiconfigxitem>().On.Column(aiconfigdata.Columns.AICONFIGNUM)
           .Equals.Column(aiconfigxitem.Columns.AICONFIGNUM)
           .Where.Column(aiconfigxitem.Columns.PRODUCTFLAG).Equals.Value
           .And.Column(aiconfigxitem.Columns.ITEMTYPENUM).NotEquals.ConstantValue(0L)  // <> 0
           .And.Column(aiconfigxitem.Columns.KEYTYPENUM).Equals.ConstantValue(0L)  // =  0
           .EndQuery;

        /// <summary>
        /// Binds two values, the product flag first and then the item type. The constant key type
        /// filter (&lt;&gt; 0) leaves only the keyword-level options of that document type.
        /// </summary>
        private static readonly IQuery _getAllKeyTypeConfigurationOptionsByProductDocType = Select
           .From<aiconfigdata>().InnerJoin<aiconfigxitem>().On.Column(aiconfigdata.Columns.AICONFIGNUM)
           .Equals.Column(aiconfigxitem.Columns.AICONFIGNUM)
           .Where.Column(aiconfigxitem.Columns.PRODUCTFLAG).Equals.Value
           .And.Column(aiconfigxitem.Columns.ITEMTYPENUM).Equals.Value
           .And.Column(aiconfigxitem.Columns.KEYTYPENUM).NotEquals.ConstantValue(0L) //  <> 0
           .EndQuery;

        /// <summary>
        /// Binds one value, the capture configuration type. The query returns every aicapconfig row
        /// of that type, in no fixed order.
        /// </summary>
        private readonly static IQuery _getConfigurationsByType = Select
           .From<aicapconfig>()
           .Where.Column(aicapconfig.Columns.AICAPCONFIGTYPE).Equals.Value
           .EndQuery;

        /// <summary>
        /// Binds the scan queue number first and then the capture configuration number. The inner
        /// join means that if the link row is absent, no rows are returned even when the
        /// aicapconfig row exists.
        /// </summary>
        private readonly static IQuery _getConfigurationsByScanQueueIdAndConfigId = Select
           .Columns(aicapconfigxscanq.Columns.All, aicapconfig.Columns.All)
           .From<aicapconfig>()
           .InnerJoin<aicapconfigxscanq>().On.Column(aicapconfig.Columns.AICAPCONFIGNUM).Equals.Column(aicapconfigxscanq.Columns.AICAPCONFIGNUM)
           .Where.Column(aicapconfigxscanq.Columns.SCANQUEUENUM).Equals.Value
           .And.Column(aicapconfigxscanq.Columns.AICAPCONFIGNUM).Equals.Value
           .EndQuery;

        /// <summary>
        /// Binds only the scan queue number. A queue with no rows in aicapconfigxscanq returns
        /// nothing, and a queue linked to several configurations returns one joined row for each
        /// link.
        /// </summary>
        private readonly static IQuery _getConfigurationsByScanQueueId = Select
           .Columns(aicapconfigxscanq.Columns.All, aicapconfig.Columns.All)
           .From<aicapconfig>()
           .InnerJoin<aicapconfigxscanq>().On.Column(aicapconfig.Columns.AICAPCONFIGNUM).Equals.Column(aicapconfigxscanq.Columns.AICAPCONFIGNUM)
           .Where.Column(aicapconfigxscanq.Columns.SCANQUEUENUM).Equals.Value
           .EndQuery;

        /// <summary>
        /// Joins through the AICAPCONFIGNUM stored on the ERP row. An ERP whose stored number has
        /// no matching aicapconfig row returns nothing, because of the inner join.
        /// </summary>
        private readonly static IQuery _getConfigurationsByERP = Select
           .Columns(aierpsystems.Columns.All, aicapconfig.Columns.All)
           .From<aicapconfig>()
           .InnerJoin<aierpsystems>().On.Column(aicapconfig.Columns.AICAPCONFIGNUM).Equals.Column(aierpsystems.Columns.AICAPCONFIGNUM)
           .Where.Column(aierpsystems.Columns.AIERPNUM).Equals.Value
           .EndQuery;

        /// <summary>
        /// Binds the product flag and then the item type. Key type is not filtered, so both the
        /// document-level rows (key type 0) and the keyword-level rows for that document type come
        /// back together.
        /// </summary>
        private readonly static IQuery _getDocTypeConfigurationOptionsByProduct = Select
           .From<aiconfigdata>()
           .InnerJoin<aiconfigxitem>().On.Column(aiconfigdata.Columns.AICONFIGNUM).Equals.Column(aiconfigxitem.Columns.AICONFIGNUM)
           .Where.Column(aiconfigxitem.Columns.PRODUCTFLAG).Equals.Value
           .And.Column(aiconfigxitem.Columns.ITEMTYPENUM).Equals.Value
           .EndQuery;

        /// <summary>
        /// Binds three values in order: product flag, item type, then key type. Passing 0 as the
        /// key type gives the document-level options of one document type.
        /// </summary>
        private readonly static IQuery _getKeyTypeConfigurationOptionsByProductDocType = Select
           .From<aiconfigdata>()
           .InnerJoin<aiconfigxitem>().On.Column(aiconfigdata.Columns.AICONFIGNUM).Equals.Column(aiconfigxitem.Columns.AICONFIGNUM)
           .Where.Column(aiconfigxitem.Columns.PRODUCTFLAG).Equals.Value
           .And.Column(aiconfigxitem.Columns.ITEMTYPENUM).Equals.Value
           .And.Column(aiconfigxitem.Columns.KEYTYPENUM).Equals.Value
           .EndQuery;

        /// <summary>
        /// Binds only the product flag. The constants keep rows that have a layout number and both
        /// item type and key type equal to 0, which are options attached to a layout alone.
        /// </summary>
        private static readonly IQuery _getAllVendorConfigurationOptionsByProduct = Select
           .From<aiconfigdata>().InnerJoin<aiconfigxitem>().On.Column(aiconfigdata.Columns.AICONFIGNUM)
           .Equals.Column(aiconfigxitem.Columns.AICONFIGNUM)
           .Where.Column(aiconfigxitem.Columns.PRODUCTFLAG).Equals.Value
           .And.Column(aiconfigxitem.Columns.AILAYOUTNUM).NotEquals.ConstantValue(0L)  // <> 0
           .And.Column(aiconfigxitem.Columns.ITEMTYPENUM).Equals.ConstantValue(0L)  // =  0
           .And.Column(aiconfigxitem.Columns.KEYTYPENUM).Equals.ConstantValue(0L)  // =  0
           .EndQuery;

        /// <summary>
        /// Binds three values in order: product flag, layout number, then item type. Key type is
        /// not filtered, so key-level rows under that item type are included.
        /// </summary>
        private static readonly IQuery _getVendorConfigurationOptionsByProductDocType = Select
           .From<aiconfigdata>().InnerJoin<aiconfigxitem>().On.Column(aiconfigdata.Columns.AICONFIGNUM)
           .Equals.Column(aiconfigxitem.Columns.AICONFIGNUM)
           .Where.Column(aiconfigxitem.Columns.PRODUCTFLAG).Equals.Value
           .And.Column(aiconfigxitem.Columns.AILAYOUTNUM).Equals.Value
           .And.Column(aiconfigxitem.Columns.ITEMTYPENUM).Equals.Value
           .EndQuery;

        /// <summary>
        /// Binds five values in this order: product flag, layout number, item type, key type, then
        /// capture type. The same order must be kept when arguments are supplied.
        /// </summary>
        private static readonly IQuery _getVendorConfigurationOptionsByProductDocTypeKeyTypeCaptureType = Select
           .From<aiconfigdata>().InnerJoin<aiconfigxitem>().On.Column(aiconfigdata.Columns.AICONFIGNUM)
           .Equals.Column(aiconfigxitem.Columns.AICONFIGNUM)
           .Where.Column(aiconfigxitem.Columns.PRODUCTFLAG).Equals.Value
           .And.Column(aiconfigxitem.Columns.AILAYOUTNUM).Equals.Value
           .And.Column(aiconfigxitem.Columns.ITEMTYPENUM).Equals.Value
           .And.Column(aiconfigxitem.Columns.KEYTYPENUM).Equals.Value
           .And.Column(aiconfigxitem.Columns.CAPTURETYPENUM).Equals.Value
           .EndQuery;

        #endregion Configuration Options Static Queries

        #region AIFormFields Static Queries
        /// <summary>
        /// Binds the document's ITEMNUM. A document with no zoneocrdoc row returns nothing, because
        /// the form is reached only through the inner join.
        /// </summary>
        private readonly static IQuery _getAIFormQueryByDocumentId = Select
          .From<zoneocrdoc>().InnerJoin<zoneocrform>().On.Column(zoneocrform.Columns.ZONEOCRFORMNUM)
          .Equals.Column(zoneocrdoc.Columns.ZONEOCRFORMNUM)
          .Where.Column(zoneocrdoc.Columns.ITEMNUM).Equals.Value
          .EndQuery;

        /// <summary>
        /// Uses the same join as the form lookup above but selects only NOTETEXT. Each matching
        /// zoneocrdoc row for the item yields one note value.
        /// </summary>
        private readonly static IQuery _getAIFormNoteTextFromDocumentIdQuery = Select
          .Columns(zoneocrform.Columns.NOTETEXT)
          .From<zoneocrform>().InnerJoin<zoneocrdoc>().On.Column(zoneocrform.Columns.ZONEOCRFORMNUM)
          .Equals.Column(zoneocrdoc.Columns.ZONEOCRFORMNUM)
          .Where.Column(zoneocrdoc.Columns.ITEMNUM).Equals.Value
          .EndQuery;

        /// <summary>
        /// Fields are ordered by page number only, so the order of fields within a single page is
        /// not fixed.
        /// </summary>
        private readonly static IQuery _aiFormFieldBasedOnFormIdQuery = Select
          .From<zoneformfields>()
          .Where.Column(zoneformfields.Columns.ZONEOCRFORMNUM).Equals.Value
          .OrderAscendingBy.Column(zoneformfields.Columns.ITEMPAGENUM)
          .EndQuery;


        /// <summary>
        /// Rows are ordered by KEYWORDLINK1, which lets callers group linked data fields together.
        /// </summary>
        private readonly static IQuery _aiFormDataFieldBasedOnFormIdQuery = Select
           .From<zoneocrdatafield>()
           .Where.Column(zoneocrdatafield.Columns.ITEMNUM).Equals.Value
           .OrderAscendingBy.Column(zoneocrdatafield.Columns.KEYWORDLINK1)
           .EndQuery;

        /// <summary>
        /// Binds a batch number. There is no ORDER BY, so rows from different documents in the
        /// batch come back in an order the database chooses.
        /// </summary>
        private readonly static IQuery _aiFormDataFieldBasedOnBatchIdQuery = Select
           .From<zoneocrdatafield>()
           .Where.Column(zoneocrdatafield.Columns.BATCHNUM).Equals.Value
           .EndQuery;

        /// <summary>
        /// Binds the queue number first and then the item type number.
        /// </summary>
        private readonly static IQuery _aiQuickFormFieldsByScanQueueAndDocumentTypeQuery = Select
           .From<zoneocrquickformfields>()
           .Where.Column(zoneocrquickformfields.Columns.QUEUENUM).Equals.Value
           .And.Column(zoneocrquickformfields.Columns.ITEMTYPENUM).Equals.Value
           .EndQuery;
        #endregion AIFormFields Static Queries
        #region OcrFormat Static Queries

        /// <summary>
        /// Has no filter and no ordering, so every OCR format row is returned in database order.
        /// </summary>
        private static IQuery _getAllOcrFormats = Select
            .From<ocrformat>()
            .EndQuery;

        /// <summary>
        /// Binds one OCRFORMATNUM and returns that format row, or no rows if the id is absent.
        /// </summary>
        private static IQuery _getOcrFormatByOcrFormatId = Select
            .From<ocrformat>()
            .Where.Column(ocrformat.Columns.OCRFORMATNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Matches on ITEMNUM only, so ad hoc OCR rows for the item are returned whatever their
        /// FLAGS value.
        /// </summary>
        private static IQuery _getAdHocOcrDocument = Select
            .From<adhococr>()
            .Where.Column(adhococr.Columns.ITEMNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Binds ITEMNUM and then FLAGS. FLAGS is tested for exact equality, as in the list query
        /// below.
        /// </summary>
        private static IQuery _getAdHocOcrDocumentWithStatus = Select
            .From<adhococr>()
            .Where.Column(adhococr.Columns.ITEMNUM).Equals.Value
            .And.Column(adhococr.Columns.FLAGS).Equals.Value
            .EndQuery;

        /// <summary>
        /// Filters on an exact FLAGS value rather than a bit test, so rows carrying extra flags do
        /// not match.
        /// </summary>
        private static IQuery _getAdHocOcrDocuments = Select
            .From<adhococr>()
            .Where.Column(adhococr.Columns.FLAGS).Equals.Value
            .EndQuery;

        /// <summary>
        /// Selects only the document type and OCR format columns from every doctypeext row. This
        /// gives the whole type-to-format mapping in one read.
        /// </summary>
        private static IQuery _getAllDocTypeExts = Select
            .Columns(doctypeext.Columns.ITEMTYPENUM, doctypeext.Columns.OCRFORMATNUM)
            .From<doctypeext>()
            .EndQuery;

        /// <summary>
        /// Binds one item type and returns its OCRFORMATNUM. A document type with no doctypeext row
        /// yields an empty result.
        /// </summary>
        private static IQuery _getOcrFormatIdByDocTypeId = Select
            .Columns(doctypeext.Columns.OCRFORMATNUM)
            .From<doctypeext>()
            .Where.Column(doctypeext.Columns.ITEMTYPENUM).Equals.Value
            .EndQuery;

        #endregion OcrFormat Static Queries

        /// <summary>
        /// Binds one item type and returns every itemtypexzoneform row for it.
        /// </summary>
        private static IQuery _aiQuickFormsByDocumentTypeQuery = Select
            .From<itemtypexzoneform>()
            .Where.Column(itemtypexzoneform.Columns.ITEMTYPENUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Returns every doctyperevision row, with no filter and no ordering.
        /// </summary>
        private static IQuery _getAllDocTypeConfigs = Select
            .From<doctyperevision>()
            .EndQuery;
        /// <summary>
        /// This update has no Where clause, so running it writes the supplied AICAPCONFIGNUM into
        /// every row of aierpsystems. Passing the unset value detaches the capture configuration
        /// from all ERP systems at once.
        /// </summary>
        private static IModifierQuery<aierpsystems> _removeLOBConfigurationFromAllERPSystems = Meldanix.Data.Update<aierpsystems>.Set
            .Column(aierpsystems.Columns.AICAPCONFIGNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Binds one AIERPNUM and returns that ERP system row.
        /// </summary>
        private static IQuery _getErpSystemById = Select
            .From<aierpsystems>()
            .Where.Column(aierpsystems.Columns.AIERPNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Compares AIERPNAME for equality with no limit, so several rows come back if more than
        /// one ERP system shares the name.
        /// </summary>
        private static IQuery _getErpSystemsByName = Select
            .From<aierpsystems>()
            .Where.Column(aierpsystems.Columns.AIERPNAME).Equals.Value
            .EndQuery;

        /// <summary>
        /// Has no parameters. Sorting by AIERPNUM gives a stable order across calls.
        /// </summary>
        private static IQuery _getAllERPSystems = Select
           .From<aierpsystems>()
           .OrderAscendingBy.Column(aierpsystems.Columns.AIERPNUM)
           .EndQuery;

        /// <summary>
        /// Returns every queue-to-ERP link sorted by queue number, so all the links of one queue
        /// are adjacent.
        /// </summary>
        private static IQuery _getAllScanQueueERPMappings = Select
            .From<queuexaierpsystems>()
            .OrderAscendingBy.Column(queuexaierpsystems.Columns.QUEUENUM)
            .EndQuery;

        /// <summary>
        /// Binds a queue number. A queue with no link row returns nothing.
        /// </summary>
        private static IQuery _getErpSystemByScanQueueId = Select
            .From<queuexaierpsystems>()
            .Where.Column(queuexaierpsystems.Columns.QUEUENUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Is the reverse of the lookup above. It binds an AIERPNUM and returns every queue link
        /// row for that ERP.
        /// </summary>
        private static IQuery _getScanQueuesByErpId = Select
            .From<queuexaierpsystems>()
            .Where.Column(queuexaierpsystems.Columns.AIERPNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Selects full ailayouts rows for the ERP, not a SQL COUNT. Any count has to come from the
        /// number of rows read.
        /// </summary>
        private static IQuery _getERPVendorCount = Select
            .From<ailayouts>()
            .Where.Column(ailayouts.Columns.AIERPNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Binds the ERP number first and then the status value. Like the query above, it returns
        /// full rows rather than a count.
        /// </summary>
        private static IQuery _getERPVendorCountByStatus = Select
            .From<ailayouts>()
            .Where.Column(ailayouts.Columns.AIERPNUM).Equals.Value
            .And.Column(ailayouts.Columns.STATUS).Equals.Value
            .EndQuery;

        /// <summary>
        /// Ordered by RECORDNUM so that suspect keys come back in the order they were recorded.
        /// </summary>
        private static IQuery _aiSuspectKeysBasedOnInumQuery = Select
             .From<aisuspectkeys>()
             .Where.Column(aisuspectkeys.Columns.ITEMNUM).Equals.Value
             .OrderAscendingBy.Column(aisuspectkeys.Columns.RECORDNUM)
             .EndQuery;

        #region Mapped Data Types Related Queries
        /// <summary>
        /// Returns every keyword map row, covering both document-level (key type 0) and
        /// keyword-level mappings.
        /// </summary>
        private static IQuery _getAllMappedDataTypes = Select
           .From<aikeywordmap>()
           .EndQuery;

        /// <summary>
        /// The two bounds make an inclusive range on capture data type, and key type is compared to
        /// a supplied value. Passing 0 for the key type gives document type mappings.
        /// </summary>
        private static IQuery _getAPMappedDocumentTypes = Select
            .From<aikeywordmap>()
            .Where.Column(aikeywordmap.Columns.CAPTUREDATATYPENUM).GreaterThanEquals.Value
            .And.Column(aikeywordmap.Columns.CAPTUREDATATYPENUM).LessThanEquals.Value
            .And.Column(aikeywordmap.Columns.KEYTYPENUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Key type is compared with a strict greater than against the supplied value. Passing 0
        /// returns every keyword mapping in the capture type range.
        /// </summary>
        private static IQuery _getAPMappedKeywordTypes = Select
            .From<aikeywordmap>()
            .Where.Column(aikeywordmap.Columns.CAPTUREDATATYPENUM).GreaterThanEquals.Value
            .And.Column(aikeywordmap.Columns.CAPTUREDATATYPENUM).LessThanEquals.Value
            .And.Column(aikeywordmap.Columns.KEYTYPENUM).GreaterThan.Value // >
            .EndQuery;

        /// <summary>
        /// Returns every aitags row, with no filter.
        /// </summary>
        private static IQuery _getAllAPKeywordTags = Select
            .From<aitags>()
            .EndQuery;

        /// <summary>
        /// Binds one item type. The constant key type 0 limits the result to that type's
        /// document-level mapping rows.
        /// </summary>
        private static IQuery _getMappedDocumentTypeByDocumentTypeId = Select
            .From<aikeywordmap>()
            .Where.Column(aikeywordmap.Columns.ITEMTYPENUM).Equals.Value
            .And.Column(aikeywordmap.Columns.KEYTYPENUM).Equals.ConstantValue(0L) // =  0
            .EndQuery;

        /// <summary>
        /// Binds the queue number before the item type, which is the reverse of the keyword lookup
        /// by document type and queue below.
        /// </summary>
        private static IQuery _getMappedDocumentTypeByScanQueueAndDocumentTypeId = Select
            .From<aikeywordmap>()
            .Where.Column(aikeywordmap.Columns.QUEUENUM).Equals.Value
            .And.Column(aikeywordmap.Columns.ITEMTYPENUM).Equals.Value
            .And.Column(aikeywordmap.Columns.KEYTYPENUM).Equals.ConstantValue(0L) // =  0
            .EndQuery;

        /// <summary>
        /// Binds the capture data type and then the item type. Key type is not filtered, so a
        /// document-level row with key type 0 can match along with keyword rows.
        /// </summary>
        private static IQuery _getKeywordTypeIdByCaptureTypeIdAndDocumentTypeID = Select
            .From<aikeywordmap>()
            .Where.Column(aikeywordmap.Columns.CAPTUREDATATYPENUM).Equals.Value
            .And.Column(aikeywordmap.Columns.ITEMTYPENUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Binds one item type. The constant key type filter (&lt;&gt; 0) returns only
        /// keyword-level mappings.
        /// </summary>
        private static IQuery _getMappedKeywordTypesByDocTypeId = Select
            .From<aikeywordmap>()
            .Where.Column(aikeywordmap.Columns.ITEMTYPENUM).Equals.Value
            .And.Column(aikeywordmap.Columns.KEYTYPENUM).NotEquals.ConstantValue(0L) // <> 0
            .EndQuery;

        /// <summary>
        /// Binds the item type first and then the queue number. This is the opposite order from the
        /// document-type lookup by queue above, so arguments must not be copied across between the
        /// two.
        /// </summary>
        private static IQuery _getMappedKeywordTypesByDocTypeIdAndScanQueueId = Select
            .From<aikeywordmap>()
            .Where.Column(aikeywordmap.Columns.ITEMTYPENUM).Equals.Value
            .And.Column(aikeywordmap.Columns.QUEUENUM).Equals.Value
            .And.Column(aikeywordmap.Columns.KEYTYPENUM).NotEquals.ConstantValue(0L) // <> 0
            .EndQuery;

        /// <summary>
        /// The In list receives several capture data types at once. An empty list may not produce
        /// valid SQL, depending on how the query builder renders it.
        /// </summary>
        private static IQuery _getAllMappedCompanyKeywordTypesByScanQueueId = Select
            .From<aikeywordmap>()
            .Where.Column(aikeywordmap.Columns.QUEUENUM).Equals.Value
            .And.Column(aikeywordmap.Columns.KEYTYPENUM).NotEquals.ConstantValue(0L)  // <> 0
            .And.Column(aikeywordmap.Columns.CAPTUREDATATYPENUM).In.Values
            .EndQuery;

        /// <summary>
        /// Binds a layout number and returns every learned tag statistic row for that layout.
        /// </summary>
        private static IQuery _getICLearnedTagsByLayoutNum = Select
            .From<aitagstats>()
            .Where.Column(aitagstats.Columns.AILAYOUTNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Binds three values in order: layout number, key type, then the exact tag text.
        /// </summary>
        private static IQuery _getICLearnedTagsByLayoutNumKeyTypeAndTagText = Select
            .From<aitagstats>()
            .Where.Column(aitagstats.Columns.AILAYOUTNUM).Equals.Value
            .And.Column(aitagstats.Columns.KEYTYPENUM).Equals.Value
            .And.Column(aitagstats.Columns.KEYWORDTEXTTAG).Equals.Value
            .EndQuery;

        /// <summary>
        /// Returns every aitagstats row, with no filter.
        /// </summary>
        private static IQuery _getAllICLearnedTags = Select
            .From<aitagstats>()
            .EndQuery;

        /// <summary>
        /// Binds a layout number and returns the document type statistics recorded for that layout.
        /// </summary>
        private static IQuery _trainedDocumentTypesQueryByVendorID = Select
             .From<aiitemtypestats>()
             .Where.Column(aiitemtypestats.Columns.AILAYOUTNUM).Equals.Value
             .EndQuery;

        /// <summary>
        /// Counts the supplier rows; this query and the count queries that follow each return a
        /// single scalar.
        /// </summary>
        private static IQuery _getVendorRowsQuery = Select
            .Columns(FunctionExtensions.SQLCountOf(ailayouts.Columns.AILAYOUTNUM))
            .From<ailayouts>()
            .EndQuery;

        /// <summary>
        /// Counts aitagstats rows by AILAYOUTNUM. SQL COUNT of a column skips rows where that
        /// column is null.
        /// </summary>
        private static IQuery _getKeyTagRowQuery = Select
            .Columns(FunctionExtensions.SQLCountOf(aitagstats.Columns.AILAYOUTNUM))
            .From<aitagstats>()
            .EndQuery;

        /// <summary>
        /// Returns a single count of aiitemtypestats rows, counted on AILAYOUTNUM in the same way.
        /// </summary>
        private static IQuery _getDocTagRowQuery = Select
            .Columns(FunctionExtensions.SQLCountOf(aiitemtypestats.Columns.AILAYOUTNUM))
            .From<aiitemtypestats>()
            .EndQuery;

        /// <summary>
        /// Returns every document type tag row, with no filter.
        /// </summary>
        private static IQuery _getAllDocumentTypeTags = Select
            .From<aiitemtypetags>()
            .EndQuery;

        /// <summary>
        /// Returns every page type tag row from rcmcapturetags, with no filter.
        /// </summary>
        private static IQuery _getAllPageTypeTags = Select
            .From<rcmcaptureclasstags>()
            .EndQuery;

        /// <summary>
        /// Binds the item type first and then the layout number.
        /// </summary>
        private static IQuery _getICLearnedTableDefinitionByDocTypeAndVendorID = Select
            .From<aitablestats>()
            .Where.Column(aitablestats.Columns.ITEMTYPENUM).Equals.Value
            .And.Column(aitablestats.Columns.AILAYOUTNUM).Equals.Value
            .EndQuery;
        #endregion Mapped Data Types Related Queries
        #region ControlPanelTab-Vendor Related Queries

        /// <summary>
        /// Binds the ERP number, while STATUS is fixed at 1 in the SQL. DISTINCT reduces the result
        /// to one row for each AILAYOUTENTITY value.
        /// </summary>
        private static IQuery _getCompanyListByERPForActiveVendors = Select
           .Distinct.Columns(ailayouts.Columns.AILAYOUTENTITY)
           .From<ailayouts>()
           .Where.Column(ailayouts.Columns.AIERPNUM).Equals.Value
           .And.Column(ailayouts.Columns.STATUS).Equals.ConstantValue(1L)
           .EndQuery;

        /// <summary>
        /// Binds the ERP number and returns each distinct layout number for it, whatever its
        /// status.
        /// </summary>
        private static IQuery _getVendorIdListByERP = Select
            .Distinct.Columns(ailayouts.Columns.AILAYOUTNUM)
            .From<ailayouts>()
            .Where.Column(ailayouts.Columns.AIERPNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Uses a literal 0 rather than ERP_CONFIGURATION_UNSET_VALUE. The two currently agree,
        /// since default(long) is 0, but changing the field would not change this query.
        /// </summary>
        private static IQuery _getVendorsWithoutERP = Select
            .Distinct.Columns(ailayouts.Columns.AILAYOUTNUM)
            .From<ailayouts>()
            .Where.Column(ailayouts.Columns.AIERPNUM).Equals.ConstantValue(0L)
            .EndQuery;

        /// <summary>
        /// Has no parameters and returns status-1 rows sorted by name. DISTINCT applies to all four
        /// selected columns together.
        /// </summary>
        private static IQuery _getAllVendorDataDropDownList = Select
            .Distinct.Columns(ailayouts.Columns.AILAYOUTNUM, ailayouts.Columns.AILAYOUTNAME, ailayouts.Columns.AILAYOUTLABEL,
               ailayouts.Columns.AILAYOUTENTITY)
            .From<ailayouts>()
            .Where.Column(ailayouts.Columns.STATUS).Equals.ConstantValue(1L)
            .OrderAscendingBy.Column(ailayouts.Columns.AILAYOUTNAME)
            .EndQuery;

        /// <summary>
        /// Is the same as the unfiltered name list above, with one bound value, the ERP number.
        /// </summary>
        private static IQuery _getAllVendorDataDropDownListWithErpId = Select
            .Distinct.Columns(ailayouts.Columns.AILAYOUTNUM, ailayouts.Columns.AILAYOUTNAME, ailayouts.Columns.AILAYOUTLABEL,
               ailayouts.Columns.AILAYOUTENTITY)
            .From<ailayouts>()
            .Where.Column(ailayouts.Columns.AIERPNUM).Equals.Value
            .And.Column(ailayouts.Columns.STATUS).Equals.ConstantValue(1L)
            .OrderAscendingBy.Column(ailayouts.Columns.AILAYOUTNAME)
            .EndQuery;

        /// <summary>
        /// The Like parameter is passed through as given, so the caller must supply any wildcard
        /// characters. Without them, the match is exact.
        /// </summary>
        private static IQuery _getVendorDataDropDownList = Select
            .Distinct.Columns(ailayouts.Columns.AILAYOUTNUM, ailayouts.Columns.AILAYOUTNAME, ailayouts.Columns.AILAYOUTLABEL,
                ailayouts.Columns.AILAYOUTENTITY)
            .From<ailayouts>()
            .Where.Column(ailayouts.Columns.STATUS).Equals.ConstantValue(1L)
            .And.Column(ailayouts.Columns.AILAYOUTNAME).Like.Value
            .OrderAscendingBy.Column(ailayouts.Columns.AILAYOUTNAME)
            .EndQuery;

        /// <summary>
        /// Binds the ERP number first and then the name pattern. For example, passing Ba% returns
        /// status-1 layouts of that ERP whose names begin with Ba.
        /// </summary>
        private static IQuery _getVendorDataDropDownListWithErpId = Select
            .Distinct.Columns(ailayouts.Columns.AILAYOUTNUM, ailayouts.Columns.AILAYOUTNAME, ailayouts.Columns.AILAYOUTLABEL,
                ailayouts.Columns.AILAYOUTENTITY)
            .From<ailayouts>()
            .Where.Column(ailayouts.Columns.AIERPNUM).Equals.Value
            .And.Column(ailayouts.Columns.STATUS).Equals.ConstantValue(1L)
            .And.Column(ailayouts.Columns.AILAYOUTNAME).Like.Value
            .OrderAscendingBy.Column(ailayouts.Columns.AILAYOUTNAME)
            .EndQuery;

        /// <summary>
        /// Matches the unfiltered name list but sorts by AILAYOUTLABEL, with no parameters.
        /// </summary>
        private static IQuery _getAllVendorLabelsDropDownList = Select
            .Distinct.Columns(ailayouts.Columns.AILAYOUTNUM, ailayouts.Columns.AILAYOUTNAME, ailayouts.Columns.AILAYOUTLABEL,
                ailayouts.Columns.AILAYOUTENTITY)
            .From<ailayouts>()
            .Where.Column(ailayouts.Columns.STATUS).Equals.ConstantValue(1L)
            .OrderAscendingBy.Column(ailayouts.Columns.AILAYOUTLABEL)
            .EndQuery;

        /// <summary>
        /// Binds only the ERP number and sorts the status-1 rows by label.
        /// </summary>
        private static IQuery _getAllVendorLabelsDropDownListWithErpId = Select
            .Distinct.Columns(ailayouts.Columns.AILAYOUTNUM, ailayouts.Columns.AILAYOUTNAME, ailayouts.Columns.AILAYOUTLABEL,
                ailayouts.Columns.AILAYOUTENTITY)
            .From<ailayouts>()
            .Where.Column(ailayouts.Columns.AIERPNUM).Equals.Value
            .And.Column(ailayouts.Columns.STATUS).Equals.ConstantValue(1L)
            .OrderAscendingBy.Column(ailayouts.Columns.AILAYOUTLABEL)
            .EndQuery;

        /// <summary>
        /// Binds one Like pattern that is matched against AILAYOUTLABEL rather than the name. As
        /// with the name search, the caller supplies any wildcards.
        /// </summary>
        private static IQuery _getVendorLabelDropDownList = Select
            .Distinct.Columns(ailayouts.Columns.AILAYOUTNUM, ailayouts.Columns.AILAYOUTNAME, ailayouts.Columns.AILAYOUTLABEL,
                ailayouts.Columns.AILAYOUTENTITY)
            .From<ailayouts>()
            .Where.Column(ailayouts.Columns.STATUS).Equals.ConstantValue(1L)
            .And.Column(ailayouts.Columns.AILAYOUTLABEL).Like.Value
            .OrderAscendingBy.Column(ailayouts.Columns.AILAYOUTLABEL)
            .EndQuery;

        /// <summary>
        /// Binds the ERP number first and then the label pattern.
        /// </summary>
        private static IQuery _getVendorLabelDropDownListWithErpId = Select
            .Distinct.Columns(ailayouts.Columns.AILAYOUTNUM, ailayouts.Columns.AILAYOUTNAME, ailayouts.Columns.AILAYOUTLABEL,
                ailayouts.Columns.AILAYOUTENTITY)
            .From<ailayouts>()
            .Where.Column(ailayouts.Columns.AIERPNUM).Equals.Value
            .And.Column(ailayouts.Columns.STATUS).Equals.ConstantValue(1L)
            .And.Column(ailayouts.Columns.AILAYOUTLABEL).Like.Value
            .OrderAscendingBy.Column(ailayouts.Columns.AILAYOUTLABEL)
            .EndQuery;

        /// <summary>
        /// Binds the ERP number and then an exact AILAYOUTNAME. The query selects full rows for
        /// every status.
        /// </summary>
        private static IQuery _getVendorIdWithErpIdVendorData = Select
            .From<ailayouts>()
            .Where.Column(ailayouts.Columns.AIERPNUM).Equals.Value
            .And.Column(ailayouts.Columns.AILAYOUTNAME).Equals.Value
            .EndQuery;

        /// <summary>
        /// The inner join returns only suppliers that have at least one identifier. A supplier with
        /// several identifiers appears once for each of them.
        /// </summary>
        private readonly static IQuery _getAllVendorIdentifiersByErpId = Select
            .From<ailayoutidentifiers>().InnerJoin<ailayouts>().On.Column(ailayoutidentifiers.Columns.AILAYOUTNUM).Equals.Column(ailayouts.Columns.AILAYOUTNUM)
            .Where.Column(ailayouts.Columns.AIERPNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// The right outer join keeps suppliers that have no identifiers. For those, the identifier
        /// columns come back null, so readers must allow for that.
        /// </summary>
        private readonly static IQuery _getAllVendorsAndIdentifiersByErpId = Select
            .Columns(ailayouts.Columns.All, ailayoutidentifiers.Columns.All)
            .From<ailayoutidentifiers>().RightOuterJoin<ailayouts>().On.Column(ailayoutidentifiers.Columns.AILAYOUTNUM).Equals.Column(ailayouts.Columns.AILAYOUTNUM)
            .Where.Column(ailayouts.Columns.AIERPNUM).Equals.Value
            .EndQuery;

        #endregion ControlPanelTab-Vendor Related Queries

        #region ExplanationOfBenefits Related Queries

        /// <summary>
        /// This follows the same range and key type pattern as the AP mapping queries, applied to
        /// the rcmcapturemap table.
        /// </summary>
        private static IQuery _getEOBMappedDocumentTypes = Select
             .From<rcmcapturemap>()
             .Where.Column(rcmcapturemap.Columns.CAPTURETYPENUM).GreaterThanEquals.Value
             .And.Column(rcmcapturemap.Columns.CAPTURETYPENUM).LessThanEquals.Value
             .And.Column(rcmcapturemap.Columns.KEYTYPENUM).Equals.Value
             .EndQuery;

        /// <summary>
        /// Binds the lower capture type bound, the upper bound, and then a key type that is
        /// compared with a strict greater than. Passing 0 returns every keyword-level mapping in
        /// the range.
        /// </summary>
        private static IQuery _getEOBMappedKeywordTypes = Select
            .From<rcmcapturemap>()
            .Where.Column(rcmcapturemap.Columns.CAPTURETYPENUM).GreaterThanEquals.Value
            .And.Column(rcmcapturemap.Columns.CAPTURETYPENUM).LessThanEquals.Value
            .And.Column(rcmcapturemap.Columns.KEYTYPENUM).GreaterThan.Value // >
            .EndQuery;

        /// <summary>
        /// Binds one item type. The constant key type 0 limits the result to the document-level EOB
        /// mapping.
        /// </summary>
        private static IQuery _getEOBMappedDocumentTypeByDocumentTypeId = Select
            .From<rcmcapturemap>()
            .Where.Column(rcmcapturemap.Columns.ITEMTYPENUM).Equals.Value
            .And.Column(rcmcapturemap.Columns.KEYTYPENUM).Equals.ConstantValue(0L)  // =  0
            .EndQuery;

        /// <summary>
        /// Binds one item type. The constant key type filter (&lt;&gt; 0) returns only its
        /// keyword-level EOB mappings.
        /// </summary>
        private static IQuery _getEOBMappedKeywordTypesByDocTypeId = Select
            .From<rcmcapturemap>()
            .Where.Column(rcmcapturemap.Columns.ITEMTYPENUM).Equals.Value
            .And.Column(rcmcapturemap.Columns.KEYTYPENUM).NotEquals.ConstantValue(0L) // <> 0
            .EndQuery;

        /// <summary>
        /// Binds the capture type first and then the item type. Key type is unfiltered, so the
        /// key-type-0 document-level row can also match.
        /// </summary>
        private static IQuery _getEOBKeywordTypeIdByCaptureTypeIdAndDocumentTypeID = Select
            .From<rcmcapturemap>()
            .Where.Column(rcmcapturemap.Columns.CAPTURETYPENUM).Equals.Value
            .And.Column(rcmcapturemap.Columns.ITEMTYPENUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Returns every EOB field tag row, with no filter.
        /// </summary>
        private static IQuery _getAllEOBKeywordTags = Select
            .From<rcmcapturefieldtags>()
            .EndQuery;

        /// <summary>
        /// Returns every payor row, with no filter.
        /// </summary>
        private static IQuery _getAllEOBPayors = Select
            .From<rcmcapturepayordata>()
            .EndQuery;

        /// <summary>
        /// Returns every payor identifier row, with no filter.
        /// </summary>
        private static IQuery _getAllEOBPayorIdentifier = Select
            .From<rcmcapturepayoridentifiers>()
            .EndQuery;

        /// <summary>
        /// Binds one identifier value compared for exact equality. Several rows are returned if
        /// different payors share the value.
        /// </summary>
        private static IQuery _getPayorIdentifiersByValue = Select
            .From<rcmcapturepayoridentifiers>()
            .Where.Column(rcmcapturepayoridentifiers.Columns.IDENTIFIERVALUE).Equals.Value
            .EndQuery;

        /// <summary>
        /// Binds one payor name compared for exact equality, with no wildcard matching.
        /// </summary>
        private static IQuery _getPayorByValue = Select
            .From<rcmcapturepayordata>()
            .Where.Column(rcmcapturepayordata.Columns.PAYORNAME).Equals.Value
            .EndQuery;
        #endregion ExplanationOfBenefits Related Queries

        #region ConfigMigrationLockoutTestMethod

        // This query is used to set a lockout on a system if ConfigMigrationLockout is called
        private static IQuery _configMigrationLockoutQuery = Select
        	.From<testsystemtable>()
        	.Where.Column(testsystemtable.Columns.DESTINATIONGUID).NotEquals.ConstantValue(string.Empty)
        	.EndQuery;

        #endregion ConfigMigrationLockoutTestMethod
        #region ICEOBLearning

        /// <summary>
        /// Returns every learned EOB row from rcmcapturelearn, with no filter.
        /// </summary>
        private static IQuery _getAllICEOBLearnedTags = Select
            .From<rcmcapturelearn>()
            .EndQuery;

        /// <summary>
        /// Returns one count of payor rows, counted on PAYORITEMNUM.
        /// </summary>
        private static IQuery _getPayorRowsQuery = Select
            .Columns(FunctionExtensions.SQLCountOf(rcmcapturepayordata.Columns.PAYORITEMNUM))
            .From<rcmcapturepayordata>()
            .EndQuery;

        /// <summary>
        /// Returns one count of extracted blob rows, counted on OBBLOBNUM.
        /// </summary>
        private static IQuery _getEOBLearnedDataRowQuery = Select
            .Columns(FunctionExtensions.SQLCountOf(rcmcapextractedblob.Columns.OBBLOBNUM))
            .From<rcmcapextractedblob>()
            .EndQuery;

        #endregion ICEOBLearning

        #region OCRLog Queries

        /// <summary>
        /// Returns every OCR log row, with no filter and no ordering.
        /// </summary>
        private static IQuery _getAllOcrLogEntries = Select
            .From<ocrlog>()
            .EndQuery;

        /// <summary>
        /// Binds one context value and returns every log row in that context, across all items and
        /// pages.
        /// </summary>
        private static IQuery _getOcrLogEntriesForContext = Select
            .From<ocrlog>()
            .Where.Column(ocrlog.Columns.CONTEXT).Equals.Value
            .EndQuery;

        /// <summary>
        /// Updates one log row, matched on item, revision, file type, page and context. The five
        /// Set values are bound before the five key values, so parameters must be supplied in that
        /// order.
        /// </summary>
        private static IModifierQuery<ocrlog> _updateExistingRow = Meldanix.Data.Update<ocrlog>.Set
            .Column(ocrlog.Columns.OCRLOGCODE).Equals.Value
            .Column(ocrlog.Columns.LOGDATE).Equals.Value
            .Column(ocrlog.Columns.OCRLOGINFO).Equals.Value
            .Column(ocrlog.Columns.OCRFORMATID).Equals.Value
            .Column(ocrlog.Columns.FLAGS).Equals.Value
            .Where.Column(ocrlog.Columns.ITEMNUM).Equals.Value
            .And.Column(ocrlog.Columns.DOCREVNUM).Equals.Value
            .And.Column(ocrlog.Columns.FILETYPENUM).Equals.Value
            .And.Column(ocrlog.Columns.ITEMPAGENUM).Equals.Value
            .And.Column(ocrlog.Columns.CONTEXT).Equals.Value
            .EndQuery;

        /// <summary>
        /// Removes every log row for one rendition in one context. Page number is not in the
        /// filter, so entries for all pages of that rendition are deleted together.
        /// </summary>
        private static IModifierQuery<ocrlog> _deleteLogEntriesForRendition = Meldanix.Data.Delete<ocrlog>
            .Where.Column(ocrlog.Columns.ITEMNUM).Equals.Value
            .And.Column(ocrlog.Columns.DOCREVNUM).Equals.Value
            .And.Column(ocrlog.Columns.FILETYPENUM).Equals.Value
            .And.Column(ocrlog.Columns.CONTEXT).Equals.Value
            .EndQuery;

        #endregion OCRLog Queries
    }
}

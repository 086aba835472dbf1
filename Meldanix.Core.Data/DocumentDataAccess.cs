using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Types;
using Meldanix.Common;
using Meldanix.Core;
using Meldanix.Core.Batch;
using Meldanix.Core.Data;
using Meldanix.Core.Workflow;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core.Media.Data;
using Meldanix.Logging;
using Meldanix.Core.License;
using ProductTypes = Meldanix.ProductType;
using Meldanix.Core.PlatterManagement.ConversionDiskGroups;
using Meldanix.Core.DocLock;
using Meldanix.Common.Core;
using Meldanix.Core.Security;
using Keyword = Meldanix.Common.Core.Keywords.Keyword;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.Data
{
	internal class DocumentDataAccess : DataAccessBase
	{
		private Session _session;

		#region Query member variables
		/// <summary>
		/// Every query below is static and built once, so it is shared by all instances. Values are
		/// supplied by position when the query runs.
		/// </summary>
		private static IQuery _docTypeExtQuery = Select.From<doctypeext>().
			Where.Column(doctypeext.Columns.ITEMTYPENUM).Equals.Value.EndQuery;
		private static IQuery _itemdataQuery = Select.From<itemdata>().
			Where.Column(itemdata.Columns.ITEMNUM).Equals.Value.EndQuery;

		/// <summary>
		/// The ordering puts the newest revision first, then sorts by file type.
		/// </summary>
		private static IQuery _itemdataPageFirstPageQuery = Select.From<itemdatapage>().
			Where.Column(itemdatapage.Columns.ITEMNUM).Equals.Value
			.And.Column(itemdatapage.Columns.ITEMPAGENUM).Equals.Value
			.OrderDescendingBy.Column(itemdatapage.Columns.DOCREVNUM)
			.OrderAscendingBy.Column(itemdatapage.Columns.FILETYPENUM)
			.EndQuery;

		private static IQuery _itemdataPageQuery = Select.From<itemdatapage>().
			Where.Column(itemdatapage.Columns.ITEMNUM).Equals.Value
			.OrderDescendingBy.Column(itemdatapage.Columns.DOCREVNUM)
			.OrderAscendingBy.Column(itemdatapage.Columns.FILETYPENUM)
			.OrderAscendingBy.Column(itemdatapage.Columns.ITEMPAGENUM)
			.EndQuery;

		private static IQuery _itemdataPageForUnityQuery = Select.From<itemdatapage>().
			Where.Column(itemdatapage.Columns.ITEMNUM).Equals.Value
			.And.Column(itemdatapage.Columns.DOCREVNUM).Equals.Value
			.And.Column(itemdatapage.Columns.FILETYPENUM).Equals.Value
			.And.Column(itemdatapage.Columns.ITEMPAGENUM).Equals.Value
			.EndQuery;

        private static IQuery _getItemDataPageCountForRenditionQuery = Select.Columns( FunctionExtensions.SQLCountOf(itemdatapage.Columns.ITEMNUM) )
            .From<itemdatapage>()
			.Where.Column(itemdatapage.Columns.ITEMNUM).Equals.Value
			.And.Column(itemdatapage.Columns.DOCREVNUM).Equals.Value
			.And.Column(itemdatapage.Columns.FILETYPENUM).Equals.Value
			.EndQuery;

        private static IQuery _dmaitemsIDQuery = Select.From<dmaitems>()
			.Where.Column(dmaitems.Columns.ITEMNUM).Equals.Value
			.EndQuery;

		private static IQuery _dmaitemsOIIDQuery = Select.From<dmaitems>()
			.Where.Column(dmaitems.Columns.OIID).Equals.Value
			.EndQuery;

        private static IQuery _xmlDocumentQuery = Select.From<xmldocument>()
			.Where.Column(xmldocument.Columns.ITEMNUM).Equals.Value
			.And.Column(xmldocument.Columns.DOCREVNUM).Equals.Value
			.EndQuery;

		private static IQuery _parsedQueueQuery = Select.From<parsedqueue>()
			.Where.Column(parsedqueue.Columns.BATCHNUM).Equals.Value
			.EndQuery;

		private static IQuery _archivedQueueQuery = Select.From<archivedqueue>()
			.Where.Column(archivedqueue.Columns.BATCHNUM).Equals.Value
			.EndQuery;

        private static IQuery _itemDataExcludingSystemDataByBatchQuery = Select.From<itemdata>().
			Where.Column(itemdata.Columns.BATCHNUM).Equals.Value
			.And.Column(itemdata.Columns.ITEMTYPEGROUPNUM).NotEquals.Value
			.EndQuery;

		private static IQuery _allItemDataByBatchQuery = Select.From<itemdata>()
			.Where.Column(itemdata.Columns.BATCHNUM).Equals.Value
			.EndQuery;

        private static IQuery _revnoteTableQuery = Select.From<revnotetable>().
			Where.Column(revnotetable.Columns.ITEMNUM).Equals.Value
			.EndQuery;

		private static IQuery _readOnlyHtmlQuery = Select.From<itemdatapage>().
			Where.Column(itemdatapage.Columns.ITEMNUM).Equals.Value
			.And.Column(itemdatapage.Columns.DOCREVNUM).Equals.Value
			.And.Column(itemdatapage.Columns.FILETYPENUM).Equals.Value
			.And.Column(itemdatapage.Columns.ITEMPAGENUM).Equals.Value
			.EndQuery;

		private static IQuery _getPersistentCheckoutItemByItemnumQuery = Select.From<checkouttable>()
			.Where.Column(checkouttable.Columns.ITEMNUM).Equals.Value
			.EndQuery;

		private static IQuery _getPersistentCheckoutItemsByUsernumQuery = Select.From<checkouttable>()
			.Where.Column(checkouttable.Columns.USERNUM).Equals.Value
			.EndQuery;

		private static IQuery _getAllPersistentCheckoutItemsQuery = Select.From<checkouttable>()
			.EndQuery;

		private static IQuery _getStandardCheckoutItemByItemnumQuery = Select.From<doccheckout>()
			.Where.Column(doccheckout.Columns.ITEMNUM).Equals.Value
			.EndQuery;

		private static IQuery _getStandardCheckoutItemsByUsernumQuery = Select.From<doccheckout>()
			.Where.Column(doccheckout.Columns.USERNUM).Equals.Value
			.EndQuery;

		/// <summary>
		/// This query is given 0, so every checkout row with a document number other than 0 is
		/// returned.
		/// </summary>
		private static IQuery _getAllStandardCheckoutItemsQuery = Select.From<doccheckout>()
            .Where.Column(doccheckout.Columns.ITEMNUM).NotEquals.Value
			.EndQuery;

		private static IModifierQuery<doccheckout> _removeStandardCheckoutItemQuery = Meldanix.Data.Delete<doccheckout>.Where
			.Column(doccheckout.Columns.ITEMNUM).Equals.Value
			.And.Column(doccheckout.Columns.DOCREVNUM).Equals.Value
			.EndQuery;

		private static IQuery _isPageFileUniqueQuery = Select.Columns( itemdatapage.Columns.ITEMNUM ).From<itemdatapage>()
			.Where.Column(itemdatapage.Columns.DISKGROUPNUM).Equals.Value
			.And.Column(itemdatapage.Columns.LOGICALPLATTERNUM).Equals.Value
			.And.Column(itemdatapage.Columns.FILEPATH).Equals.Value
			.EndQuery;
	
		// Get the documents deleted by a specific user.
		private static IQuery _getDeletedDocsByUsernumQuery = Select.From<trashcan>()
			.Where.Column(trashcan.Columns.USERNUM).Equals.Value
			.OrderAscendingBy.Column(trashcan.Columns.DATEDELETED).EndQuery;

        #region Queries used for purging

        // Delete from itemdatapage query
        private static IModifierQuery<itemdatapage> _deleteAllPagesByItemNumQuery = Meldanix.Data.Delete<itemdatapage>.Where
            .Column(itemdatapage.Columns.ITEMNUM).Equals.Value
            .EndQuery;

        // Delete from itemdatapage query
        private static IModifierQuery<itemdatapage> _deleteAllPagesByByItemNumRevisionNumFileTypeNumQuery = Meldanix.Data.Delete<itemdatapage>.Where
            .Column(itemdatapage.Columns.ITEMNUM).Equals.Value
            .And.Column(itemdatapage.Columns.DOCREVNUM).Equals.Value
            .And.Column(itemdatapage.Columns.FILETYPENUM).Equals.Value
            .EndQuery;

        // Delete from itemdatapage query for pages
        private static IModifierQuery<itemdatapage> _deleteAllPagesByByPageNumItemNumRevisionNumFileTypeNumQuery = Meldanix.Data.Delete<itemdatapage>.Where
            .Column(itemdatapage.Columns.ITEMPAGENUM).Equals.Value
            .And.Column(itemdatapage.Columns.ITEMNUM).Equals.Value
            .And.Column(itemdatapage.Columns.DOCREVNUM).Equals.Value
            .And.Column(itemdatapage.Columns.FILETYPENUM).Equals.Value
            .EndQuery;

        // Delete the document from the trashcan table
        private static IModifierQuery<trashcan> _deleteTrashCanQuery = Meldanix.Data.Delete<trashcan>.Where
            .Column(trashcan.Columns.ITEMNUM).Equals.Value
            .EndQuery;

        // Counts the entries in the revnotetable for a specific documentnumber
        private static IQuery _doesRevnoteEntryExistQuery = Select.Columns( FunctionExtensions.SQLCountOf(revnotetable.Columns.ITEMNUM) ).From<revnotetable>()
            .Where.Column(revnotetable.Columns.ITEMNUM).Equals.Value
            .EndQuery; 

        // Delete from revnotetable query
        private static IModifierQuery<revnotetable> _deleteRevnotetableEntryQuery = Meldanix.Data.Delete<revnotetable>.Where
            .Column(revnotetable.Columns.ITEMNUM).Equals.Value
            .And.Column(revnotetable.Columns.DOCREVNUM).Equals.Value
            .And.Column(revnotetable.Columns.FILETYPENUM).Equals.Value
            .EndQuery;

        // Delete document Lock table entry for document
        private static IModifierQuery<doclock> _deleteDocLockEntriesForDocumentQuery = Meldanix.Data.Delete<doclock>.Where
            .Column(doclock.Columns.ITEMNUM).Equals.Value
            .EndQuery;

        // Delete from tpcfdocqueue query
        private static IModifierQuery<tpcfdocqueue> _deleteTpcfDocQueueQuery = Meldanix.Data.Delete<tpcfdocqueue>.Where
            .Column(tpcfdocqueue.Columns.ITEMNUM).Equals.Value
            .EndQuery;
            
        // Delete from tpcffileidentifier query
        private static IModifierQuery<tpcffileidentifier> _deleteTpcfFileIdentifierQuery = Meldanix.Data.Delete<tpcffileidentifier>.Where
            .Column( tpcffileidentifier.Columns.ITEMNUM ).Equals.Value
            .EndQuery;

        // Delete from tpcfdocrelation query
        private static IModifierQuery<tpcfdocrelation> _deleteTpcfDocRelationChildQuery = Meldanix.Data.Delete<tpcfdocrelation>.Where
            .Column(tpcfdocrelation.Columns.CHILDITEMNUM).Equals.Value
            .EndQuery;    

        // Delete from tpcffailqueue query
        private static IModifierQuery<tpcffailqueue> _deleteTpcfFailQueueQuery = Meldanix.Data.Delete<tpcffailqueue>.Where
            .Column(tpcffailqueue.Columns.ITEMNUM).Equals.Value
            .EndQuery;

        // Delete from tpcfdocerrors query
        private static IModifierQuery<tpcfdocerrors> _deleteTpcfDocErrorsQuery = Meldanix.Data.Delete<tpcfdocerrors>.Where
            .Column(tpcfdocerrors.Columns.ITEMNUM).Equals.Value
            .EndQuery;
        // Checks to see if a document's number is in the doc retention exclusions table
        private static IQuery _doesDocretexclusionsEntryExistQuery = Select.Columns( docretexclusions.Columns.ITEMNUM ).From<docretexclusions>()
			.Where.Column( docretexclusions.Columns.ITEMNUM ).Equals.Value
			.EndQuery;

        // Delete from docretexclusions query
        private static IModifierQuery<docretexclusions> _removeRetentionExclusionQuery = Meldanix.Data.Delete<docretexclusions>.Where
            .Column( docretexclusions.Columns.ITEMNUM ).Equals.Value
            .EndQuery;

        // Gets the Dynamic Retention entry for a specific document
        private static IQuery _getDynamicRetentionQuery = Select.From<docretdynamic>()
			.Where.Column( docretdynamic.Columns.ITEMNUM ).Equals.Value
			.EndQuery;

        // Gets the Document Retention history entry by number and process type
        private static IQuery _getDocRetHistoryQuery = Select.From<docrethistory>()
            .Where.Column( docrethistory.Columns.ITEMNUM ).Equals.Value
            .And.Column( docrethistory.Columns.PROCESSTYPE ).Equals.Value
            .EndQuery;

        // Delete from docretdynamic for documentnum query
        private static IModifierQuery<docretdynamic> _removeFromDynamicRetentionQuery = Meldanix.Data.Delete<docretdynamic>.Where
            .Column( docretdynamic.Columns.ITEMNUM ).Equals.Value
			.EndQuery;

        // Counts entries in the docrethistory table by documentnum and process type
        private static IQuery _getDocRetHistoryCountQuery = Select.Columns( FunctionExtensions.SQLCountOf(docrethistory.Columns.ITEMNUM) ).From<docrethistory>()
            .Where.Column( docrethistory.Columns.ITEMNUM ).Equals.Value
            .And.Column( docrethistory.Columns.PROCESSTYPE ).Equals.Value
			.EndQuery;

        // Does the checkout table entry exist query
        private static IQuery _doesCheckouttableEntryExistQuery = Select.Columns( checkouttable.Columns.ITEMNUM ).From<checkouttable>()
			.Where.Column( checkouttable.Columns.ITEMNUM ).Equals.Value
			.EndQuery;
			
		// Gets CheckOutItemPersistent items for a shifting set of document ids
		private static IQuery _checkedOutItems = Select.From<checkouttable>()
			.Where.Column(checkouttable.Columns.ITEMNUM).In.Values
			.EndQuery;

        // Does the doccheckout table entry exist query
        private static IQuery _doesDoccheckoutEntryExistQuery = Select.Columns( doccheckout.Columns.ITEMNUM ).From<doccheckout>()
			.Where.Column( doccheckout.Columns.ITEMNUM ).Equals.Value
			.EndQuery;
			
		// Does the original filename table entry exist query
		private static IQuery _doesOriginalfilenameEntryExistQuery = Select.Columns( originalfilename.Columns.ITEMNUM ).From<originalfilename>()
			.Where.Column( originalfilename.Columns.ITEMNUM ).Equals.Value
			.EndQuery;

		// Gets DocLock entries for specific document
		private static IQuery _getDocLockEntriesQuery = Select.From<doclock>()
			.Where.Column( doclock.Columns.ITEMNUM ).Equals.Value
			.EndQuery;
			
		// Gets DocLock entry for specific document and lock reason
		private static IQuery _getDocLockEntryWithLockReasonQuery = Select.Columns( doclock.Columns.ITEMNUM, doclock.Columns.USERNUM, doclock.Columns.DATELOCKED ).From<doclock>()
			.Where.Column( doclock.Columns.ITEMNUM ).Equals.Value
			.And.Column( doclock.Columns.LOCKREASON ).Equals.Value
			.EndQuery;

        // Max document revision number from revnotetable for itemnum
        private static IQuery _highestVerQuery = Select.Columns( FunctionExtensions.SQLMaxOf(revnotetable.Columns.REVISIONNUM) ).From<revnotetable>()
            .Where.Column( revnotetable.Columns.ITEMNUM ).Equals.Value
            .EndQuery;

        #endregion

        #region Queries related to redactions
        // Used to search for redactions
        private static IQuery _getRedactionsByParentDocQuery = Select.From<itemredaction>()
            .Where.Column(itemredaction.Columns.SOURCEITEMNUM).Equals.Value
                .And.Column(itemredaction.Columns.SOURCEDOCREVNUM).Equals.Value
            .EndQuery;

        // Performs a join to get documents associated with redactions NOT in the recycle bin or deleted
        private static IQuery _getRelatedRedactedDocumentsQuery = Select.From<itemdata>()
            .InnerJoin<itemredaction>().On
                .Column(itemdata.Columns.ITEMNUM).Equals
                .Column(itemredaction.Columns.DESTITEMNUM)
            .Where.Column(itemredaction.Columns.SOURCEITEMNUM).Equals.Value
                .And.Column(itemdata.Columns.STATUS).NotEquals.ConstantValue(DocumentStatus.Recycled)
            .EndQuery;
        #endregion

        #region Doctrac Institution queries
        /// <summary>
        /// The query's two values are supplied in order: the institution first, then the document
        /// number.
        /// </summary>
        private static IModifierQuery<doctracdocexception> _updateInstitutionForDocTracDocException = Meldanix.Data.Update<doctracdocexception>.Set
            .Column(doctracdocexception.Columns.INSTITUTION).Equals.Value
            .Where
            .Column(doctracdocexception.Columns.ITEMNUM).Equals.Value
            .EndQuery;
        #endregion

        #region Signature queries
        private static IQuery _getUserSignatureQuery = Select.From<usersignature>().
            Where.Column( usersignature.Columns.USERNUM ).Equals.Value
            .EndQuery;

            
        // Query to get all type specific digital signatures, and sort them by sequence number descending
        private static IQuery _getDigitalSignatureListByTypeWithRevisionAndRenditionQuery = Select.From<usersignhist>().
            Where.Column( usersignhist.Columns.ITEMNUM ).Equals.Value
            .And.Column( usersignhist.Columns.DOCREVNUM ).Equals.Value
            .And.Column( usersignhist.Columns.FILETYPENUM ).Equals.Value
            .And.Column( usersignhist.Columns.SIGNFLAG ).Equals.Value
            .OrderDescendingBy.Column( usersignhist.Columns.SEQNUM ).EndQuery;
        
        // Query to get ALL digital signatures for the specified revision and rendition, and sort them by sequence number descending
        private static IQuery _getDigitalSignatureListAllTypesWithRevisionAndRenditionQuery = Select.From<usersignhist>().
            Where.Column( usersignhist.Columns.ITEMNUM ).Equals.Value
            .And.Column( usersignhist.Columns.DOCREVNUM ).Equals.Value
            .And.Column( usersignhist.Columns.FILETYPENUM ).Equals.Value
            .OrderDescendingBy.Column( usersignhist.Columns.SEQNUM ).EndQuery;
        #endregion

        // this query is similar to the deleteFromRevnotetable query, but we need specific entries, so the where is different
        private static IModifierQuery<revnotetable> _deleteSpecificRevnotetableEntryQuery = Meldanix.Data.Delete<revnotetable>.Where
            .Column( revnotetable.Columns.ITEMNUM ).Equals.Value
            .And.Column( revnotetable.Columns.DOCREVNUM ).Equals.Value
            .And.BeginScope
            .Column( revnotetable.Columns.FILETYPENUM ).Equals.Value
            .Or.Column( revnotetable.Columns.FILETYPENUM ).Equals.Value
            .EndScope.EndQuery;

        #region Deletion Queries

        // Delete from folderxitem query
        private static IModifierQuery<folderxitem> _deleteFolderxItemQuery = Meldanix.Data.Delete<folderxitem>.Where
            .Column( folderxitem.Columns.ITEMNUM ).Equals.Value
            .EndQuery;

        // Delete from notetable query
        // Be careful using this query, you MUST make sure noteitemnum is supplyed to this query
        // This query is different, since it is making use of multiple where clause checks
        private static IModifierQuery<notetable> _deleteNoteTableQuery = Meldanix.Data.Delete<notetable>.Where
            .BeginScope
                .Column( notetable.Columns.ITEMNUM ).Equals.Value
                .And.Column( notetable.Columns.ITEMNUM ).GreaterThan.ConstantValue(0)
            .EndScope.Or
            .BeginScope
                .Column(notetable.Columns.NOTEITEMNUM).Equals.Value
                .And.Column(notetable.Columns.NOTEITEMNUM).GreaterThan.ConstantValue(0)
            .EndScope
            .EndQuery;

        // Delete from chartxitemdata query
        private static IModifierQuery<chartxitemdata> _deleteChartxItemQuery = Meldanix.Data.Delete<chartxitemdata>.Where
            .Column( chartxitemdata.Columns.ITEMNUM ).Equals.Value
            .EndQuery;

        // Delete from chartlessdocs query
        private static IModifierQuery<chartlessdocs> _deleteChartlessDocsQuery = Meldanix.Data.Delete<chartlessdocs>.Where
            .Column( chartlessdocs.Columns.ITEMNUM ).Equals.Value
            .EndQuery;

        // Delete from compounditem query
        private static IModifierQuery<compounditem> _deleteCompoundItemsQuery = Meldanix.Data.Delete<compounditem>.Where
            .Column( compounditem.Columns.ITEMNUM ).Equals.Value.Or.Column( compounditem.Columns.CHILDITEMNUM ).Equals.Value
            .EndQuery;

        // Delete from originalfilename query
        private static IModifierQuery<originalfilename> _deleteOriginalFilenameQuery = Meldanix.Data.Delete<originalfilename>.Where
            .Column( originalfilename.Columns.ITEMNUM ).Equals.Value
            .EndQuery;

        // Delete from markupitem query
		private static IModifierQuery<markupitem> _deleteMarkupItemQuery = Meldanix.Data.Delete<markupitem>.Where
			.Column( markupitem.Columns.ITEMNUM ).Equals.Value
			.EndQuery;
			
        // Delete from bcfacesheetqueue query
        private static IModifierQuery<bcfacesheetqueue> _deleteBcFaceSheetQueueQuery = Meldanix.Data.Delete<bcfacesheetqueue>.Where
            .Column(bcfacesheetqueue.Columns.ITEMNUM).Equals.Value
            .EndQuery;
			
        // Delete from adhococr query
        private static IModifierQuery<adhococr> _deleteAdHocOCRQuery = Meldanix.Data.Delete<adhococr>.Where
            .Column(adhococr.Columns.ITEMNUM).Equals.Value
            .EndQuery;

        // Removes a document from the zone OCR auxiliary table
        private static IModifierQuery<zoneocrdoc> _deleteZoneOCRDocQuery = Meldanix.Data.Delete<zoneocrdoc>.Where
            .Column(zoneocrdoc.Columns.ITEMNUM).Equals.Value
            .EndQuery;

        // Removes a document's fields from the zone OCR auxiliary table
        private static IModifierQuery<zoneocrdatafield> _deleteZoneOCRDataFieldQuery = Meldanix.Data.Delete<zoneocrdatafield>.Where
            .Column(zoneocrdatafield.Columns.ITEMNUM).Equals.Value
            .EndQuery;

        // Delete from page reference query
        private static IModifierQuery<pagereference> _deletePageReferenceQuery = Meldanix.Data.Delete<pagereference>.Where
            .Column(pagereference.Columns.ITEMNUM).Equals.Value
            .EndQuery;
        
        // Deletes entries from the revnotetable for a given document number.
        private static IModifierQuery<revnotetable> _deleteRevNoteEntriesForItemnumQuery = Meldanix.Data.Delete<revnotetable>.Where
            .Column(revnotetable.Columns.ITEMNUM).Equals.Value
            .EndQuery;
        
        // Delete from dochash query
        private static IModifierQuery<dochash> _deleteDocHashEntriesForItemnumQuery = Meldanix.Data.Delete<dochash>.Where
            .Column(dochash.Columns.ITEMNUM).Equals.Value
            .EndQuery;

        // Delete from sequencexitem query
        private static IModifierQuery<sequencexitem> _deleteSequencexItemQuery = Meldanix.Data.Delete<sequencexitem>.Where
            .Column( sequencexitem.Columns.ITEMNUM ).Equals.Value
            .EndQuery;

        // Delete from stmtaddsbyinst query
        private static IModifierQuery<stmtaddsbyinst> _deleteStmtAddByInstQuery = Meldanix.Data.Delete<stmtaddsbyinst>.Where
            .Column( stmtaddsbyinst.Columns.ITEMNUM ).Equals.Value
            .EndQuery;

        // Delete from itemdata query
        private static IModifierQuery<itemdata> _deleteItemDataQuery = Meldanix.Data.Delete<itemdata>.Where
			.Column( itemdata.Columns.ITEMNUM ).Equals.Value
			.EndQuery;

		// Delete from doctracdocexception query
        private static IModifierQuery<doctracdocexception> _deleteDocTracDocExceptionQuery = Meldanix.Data.Delete<doctracdocexception>.Where
			.Column( doctracdocexception.Columns.ITEMNUM ).Equals.Value
			.EndQuery;

        // Delete from ufforminstance query
		private static IModifierQuery<ufforminstance> _deleteUnityFormInstanceQuery = Meldanix.Data.Delete<ufforminstance>.Where
			.Column( ufforminstance.Columns.ITEMNUM ).Equals.Value
			.EndQuery;

        // Delete from uflog query
        private static IModifierQuery<uflog> _deleteUnityFormLogQuery = Meldanix.Data.Delete<uflog>.Where
			.Column( uflog.Columns.ITEMNUM ).Equals.Value
			.EndQuery;

        // Delete from transactionxlog query
        private static IModifierQuery<transactionxlog> _deleteItemTransactionLogQuery = Meldanix.Data.Delete<transactionxlog>.Where
            .Column( transactionxlog.Columns.ITEMNUM ).Equals.Value
            .And.Column( transactionxlog.Columns.ACTION ).NotEquals.ConstantValue(2L)
            .EndQuery;

        // Delete document entries from checkout table query
        private static IModifierQuery<checkouttable> _deleteItemFromCheckOutTable = Meldanix.Data.Delete<checkouttable>.Where
            .Column( checkouttable.Columns.ITEMNUM ).Equals.Value
            .EndQuery;

        // Delete document entries from batchdocsseq table query
        private static IModifierQuery<batchdocsseq> _deleteItemFromBatchDocsSequenceTable = Meldanix.Data.Delete<batchdocsseq>.Where
            .Column( batchdocsseq.Columns.ITEMNUM ).Equals.Value
            .EndQuery;

        // Delete from geolocitemdata query
        private static IModifierQuery<geolocitemdata> _deleteGeoLocationEntriesQuery = Meldanix.Data.Delete<geolocitemdata>.Where
             .Column( geolocitemdata.Columns.ITEMNUM ).Equals.Value
            .EndQuery;

		// Delete from mpmediafile query
		private static IModifierQuery<mpmediafile> _deleteMediaFileEntriesQuery = Meldanix.Data.Delete<mpmediafile>.Where
			.Column( mpmediafile.Columns.ITEMNUM ).Equals.Value
			.EndQuery;
			
		// Delete rmobjectdocuments mp query
		private static IModifierQuery<rmobjectdocuments> _deleteRMObjectDocumentsQuery = Meldanix.Data.Delete<rmobjectdocuments>.Where
			.Column( rmobjectdocuments.Columns.ITEMNUM ).Equals.Value
			.EndQuery;

		// Delete from docretdynamic query
		private static IModifierQuery<docretdynamic> _deleteDocRetDynamicQuery = Meldanix.Data.Delete<docretdynamic>.Where
			.Column( docretdynamic.Columns.ITEMNUM ).Equals.Value
			.EndQuery;

		// Delete from docretexclusions query
		private static IModifierQuery<docretexclusions> _deleteDocRetExclusionsQuery = Meldanix.Data.Delete<docretexclusions>.Where
			.Column( docretexclusions.Columns.ITEMNUM ).Equals.Value
			.EndQuery;

		// Delete from docrethistory query
		private static IModifierQuery<docrethistory> _deleteDocRetHistoryQuery = Meldanix.Data.Delete<docrethistory>.Where
			.Column( docrethistory.Columns.ITEMNUM ).Equals.Value
			.EndQuery;
        #endregion
		
		// Gets media file entry
		private static IQuery _getMediaFileEntryByDocID = Select.From<mpmediafile>()
			.Where.Column( mpmediafile.Columns.ITEMNUM ).Equals.Value
			.EndQuery;
			
		// Does media file entry with this id exist
		private static IQuery _doesMediaFileExistQuery = Select.Columns( FunctionExtensions.SQLCountOf(mpmediafile.Columns.MPMEDIANUM) ).From<mpmediafile>()
			.Where.Column( mpmediafile.Columns.MPMEDIANUM ).Equals.Value
			.EndQuery;
			
		// Gets the media item by item id
		private static IQuery _getMediaItemByMediaID = Select.From<mpmedia>()
			.Where.Column( mpmedia.Columns.MPMEDIANUM ).Equals.Value
			.EndQuery;
			
		// Delete mpmedia entries query
		private static IModifierQuery<mpmedia> _deleteMediaItemQuery = Meldanix.Data.Delete<mpmedia>.Where
			.Column( mpmedia.Columns.MPMEDIANUM ).Equals.Value
			.EndQuery;

		/// <summary>
		/// This counts the child documents that name the given document as their primary.
		/// </summary>
		private static IQuery _auxDocCountQuery = Select.Columns( FunctionExtensions.SQLCountOf(tpcfdocrelation.Columns.CHILDITEMNUM) ).From<tpcfdocrelation>()
			.Where.Column( tpcfdocrelation.Columns.ITEMNUM ).Equals.Value
			.EndQuery;

		private static IQuery _docRelationQuery = Select.From<tpcfdocrelation>()
			.Where.Column( tpcfdocrelation.Columns.CHILDITEMNUM ).Equals.Value
			.EndQuery;
        #endregion

        internal DocumentDataAccess( Session session ) : base( session.DataSourceName ) 
		{
			_session = session;
		}

        #region ISessionObserver Members
        /// <summary>
        /// This method is invoked after the session is attached to the data access base object. It stores
        /// the session itself on the session state object.
        /// </summary>
        protected internal override void OnSessionAttach( Meldanix.Data.Legacy.ISessionState obj )
        {
            obj.SessionObject = _session;
        }
        #endregion

		#region Revision functions
		/// <summary>
		/// Updates the revnote table with new information that exists in the REVISION_NOTE_TABLE object.
		/// </summary>
		internal bool UpdateRendition(Rendition rend)
		{
			// delete the entry in the revnote table that we are planning on updating
			DataOperation op = this.NewDataOperation();
			// The rendition's file type is passed twice, as DBFileTypeID and FileTypeID, so the
			// old row is removed whether it is stored under its previous file type or its current
			// one. The new row is then inserted as a replacement, not updated in place.
			op.Execute( _deleteSpecificRevnotetableEntryQuery, 
				rend.DBDocumentID, rend.DBRevisionID, rend.DBFileTypeID, rend.FileTypeID );

			// Insert the new revnote with the entry we wish to update.
			return op.Insert(rend.revnotetable);
		}
		#endregion	

		internal void UpdateDigSig( DigitalSignature sig )
		{
			WhereClause where = new WhereClause();
			where.Add( (string)usersignhist.Columns.ITEMNUM, sig.DocumentID );
			where.Add( (string)usersignhist.Columns.DOCREVNUM, sig.RevisionID );
			where.Add( (string)usersignhist.Columns.FILETYPENUM, sig.FileTypeID );
			where.Add( (string)usersignhist.Columns.SIGNFLAG, sig.SignatureType );
			where.Add( (string)usersignhist.Columns.SEQNUM, sig.SequenceNumber );

			DataOperation op = this.NewDataOperation();
			// The row is found by its full key: document, revision, file type, signature type and
			// sequence number.
			op.Update<DigitalSignature>( sig, where );
		}

		internal void UpgradeDigSig( DigitalSignature sig )
		{
			// This row is found by document, user and the signature's current usage count, not by
			// its sequence number.
			WhereClause where = new WhereClause();
			where.Add( (string)usersignhist.Columns.ITEMNUM, sig.DocumentID );
			where.Add( (string)usersignhist.Columns.USERNUM, sig.UserID );
			where.Add( (string)usersignhist.Columns.SIGUSAGECOUNT, sig.SignatureUsageCount );

			DataOperation op = this.NewDataOperation();
			op.Update<DigitalSignature>( sig, where );
		}
		
		internal void UpdateDigSigUsageCount( DigitalSignature sig )
		{
			DataOperation op = this.NewDataOperation();
			
			usersignature usersig = op.Execute<usersignature>( _getUserSignatureQuery, sig.UserID );
			// A null result means the user has no usersignature row; the method throws instead of
			// creating one.
			if( usersig == null )
			{
				throw new InvalidOperationException( "Failed to select user signature object from database.  Does the user have signing rights?" );		
			}
			// The usage count is incremented in memory and copied to the signature before the user
			// row is written, so both carry the same number, for example 4 becomes 5 on each.
			++usersig.sigusagecount;
			sig.SignatureUsageCount = usersig.sigusagecount;

			WhereClause where = new WhereClause();
			where.Add( (string)usersignature.Columns.USERNUM, usersig.usernum );
			op = this.NewDataOperation();
			op.Update( usersig, where );
		}

		private enum RetentionStatus : long
		{
			RetainStatusUpdate    = 0,
			RetainStatusSuspended = 1,
			RetainStatusLifecycle = 2,
			RetainStatusExpired   = 3,
			RetainStatusInitial   = 4
		}
        #region Digital Signature Functions 
		/// <summary>
		/// Gets all of the digital signatures that belong to the specified document, revision, rendition, and signature type.
		/// </summary>
		/// <param name="docId">The document number of the document to retrieve the digital signatures for</param>
		/// <param name="revisionId">The revision number for the specific revision of the document being retrieved</param>
		/// <param name="fileTypeId">The file type id for the rendition to retrieve the digital signatures for</param>
		/// <param name="sigType">Type of signature to return in the list, or leave it blank to return all signature types for the document/rendition</param>
		/// <returns>A list of digital signatures that belong to the specified document, revision, rendition, and/or signature type ordered by sequence number descending</returns>
		internal DigitalSignatureList GetDigitalSignaturesByType( long docId, long revisionId, long fileTypeId, DigitalSignature.SignatureTypes sigType )
		{
			// return ALL types if the user passed in the default type
			if( sigType == DigitalSignature.SignatureTypes.AllTypes )
				return NewDataOperation().ExecuteListAs<DigitalSignatureList>( _getDigitalSignatureListAllTypesWithRevisionAndRenditionQuery, docId, revisionId, fileTypeId );

			// Otherwise use the query to search by the passed in type
			return NewDataOperation().ExecuteListAs<DigitalSignatureList>( _getDigitalSignatureListByTypeWithRevisionAndRenditionQuery, docId, revisionId, fileTypeId, (long)sigType );

		}
		#endregion		
		/// <summary>
		/// Refreshes the data for the ITEM_DATA object specified.
		/// </summary>
		internal itemdata Refresh( itemdata id )
		{
			WhereClause where = new WhereClause();
			where.Add( (string)itemdata.Columns.ITEMNUM, id.itemnum );

			DataOperation op = this.NewDataOperation();
			return op.Select<itemdata>( where );
		}

		/// <summary>
		/// Loads the Document object with the given ID.
		/// </summary>
		/// <param name="id">OnBase Document ID</param>
		/// <returns>Document object</returns>
		internal Document GetDocumentByID( long id )
		{
			DataOperation op = this.NewDataOperation();
			itemdata root = op.Execute<itemdata>( _itemdataQuery, id );
			if( root != null )
				return new CoreDocument( _session, root );
			return null;
		}

        /// <summary>
        /// Loads the DocumentBeingConverted object with the given ID.
        /// </summary>
        /// <param name="id">OnBase Document ID</param>
        /// <returns>DocumentBeingConverted object</returns>
        internal DocumentBeingConverted GetDocumentBeingConvertedByID( long id )
        {
            DataOperation op = this.NewDataOperation();
            itemdata root = op.Execute<itemdata>( _itemdataQuery, id );
            if( root != null )
                return new DocumentBeingConverted( _session, root );
            return null;
        }

		/// <summary>
		/// Gets the total number of objects in the revnotetable for one particular document.
		/// This will return the total number of renditions on an object, including deleted renditions.
		/// </summary>
		/// <param name="doc">Document we wish to query the number of revnote entries for.</param>
		/// <returns>The total number of renditions in the doc, including deleted renditions.</returns>
		internal long GetNumberOfItemsInRevnoteTableForDocument( Document doc )
		{
			if( !doc.IsNew )
			{
				DataOperation op = this.NewDataOperation();
				return op.Execute( _doesRevnoteEntryExistQuery, doc.ID ).GetSqlCount( revnotetable.Columns.ITEMNUM ).Value;
			}
			return 0;
		}

		/// <summary>
		/// Fetches the maximum key enabled for the legacy Num keys. This is used for 
		/// NEW Document ID keys.
		/// </summary>
		/// <returns>Maximum Num key value</returns>
		internal long GetMaxNumKey()
		{
			return NewDataOperation().Execute<maxnumkeys>( 
                Select.From<maxnumkeys>()
                .Where.Column( maxnumkeys.Columns.KEYKEYTYPE ).Equals.Value.EndQuery, 
                (int)LegacyKeys.Document ).maxnum;
		}

		public DateTime GetDispositionDate( CoreDocument document )
		{
			if( document.GetRetentionType() == RetentionType.Standard )
			{
				return CalculateDispositionDate( document );
			}
			else if( document.GetRetentionType() == RetentionType.Dynamic )
			{
				DataOperation op = this.NewDataOperation();
				docretdynamic dynamicRetention = op.Execute<docretdynamic>( _getDynamicRetentionQuery, document.ID );
				// Get the expiration date from the dynamic retention table
				if( dynamicRetention != null )
				{
					// A status of Initial or Suspended with an empty expiry date has no stored
					// date yet, so the date is worked out from the document type's rules instead.
					if( ( dynamicRetention.retainstatus == (long)RetentionStatus.RetainStatusInitial ||
						  dynamicRetention.retainstatus == (long)RetentionStatus.RetainStatusSuspended ) &&
					      BelviZaEmptyTime.IsBelviZaNull( dynamicRetention.dateexpire ) )
						return CalculateDispositionDate( document );
					else
						return dynamicRetention.dateexpire;
				}
				else
				{
					// A document with dynamic retention but no docretdynamic row gives the empty
					// time, not a date it calculated.
					return BelviZaEmptyTime.Value;
				}
			}
			else
			{
				return BelviZaEmptyTime.Value;
			}
		}

		private DateTime CalculateDispositionDate( CoreDocument document )
		{
			// The retention source decides the base date: the earliest keyword date, the date
			// stored, or otherwise the document date. The type's retention period is then added to
			// that base.
			if( document.GetRetentionSource() == RetentionSource.Keyword )
				return this.CalculateExpirationDateFromKeyword( document );
			else if( document.GetRetentionSource() == RetentionSource.DateStored )
				return DocRetentionUtility.CalculateExpireDateFromRetentionPeriod( document.DocumentType.Options.RetentionPeriod, document.DateStored );

			return DocRetentionUtility.CalculateExpireDateFromRetentionPeriod( document.DocumentType.Options.RetentionPeriod, document.DocumentDate );
		}

		private DateTime CalculateExpirationDateFromKeyword( CoreDocument document )
		{
			// get id of keyword type we're going to calculate retention from
			DataOperation op = this.NewDataOperation();
			doctypeext dte = op.Execute<doctypeext>( _docTypeExtQuery, document.DocumentType.ID );
			// The document type's extension row must exist; if it is missing, reading
			// delkeytypenum fails.
			long keywordTypeId = dte.delkeytypenum;

			List<Keyword> keywordRecords = document.KeywordRecords.Keywords.Where<Keyword>( 
				keyword => keyword.KeywordType.ID == keywordTypeId && 
				!String.IsNullOrEmpty( keyword.NormalizedString ) ).ToList();

			// get the minimum date stored for the specified keyword type
			if( keywordRecords.Any() )
			{
				// Empty keyword values were filtered out above, yet every remaining value must
				// still parse as a date; the earliest one wins. For example, 2020-03-01 and
				// 2019-07-15 give 2019-07-15 as the base.
				var minDate = keywordRecords.Select( keyword => Convert.ToDateTime( keyword.NormalizedString ) ).Min();

				return DocRetentionUtility.CalculateExpireDateFromRetentionPeriod( document.DocumentType.Options.RetentionPeriod, minDate );
			}

			// With no usable keyword value, no date can be worked out and the empty time is
			// returned.
			return BelviZaEmptyTime.Value;
		}

		private bool AddToDynamicRetention( CoreDocument doc )
		{
			DataOperation op = null;
			if( doc.GetRetentionType() == RetentionType.Dynamic )
			{
				using( ObtainSustainedConnection() )
				{
					op = this.NewDataOperation();
					docretdynamic retEntry = new docretdynamic();
					retEntry.itemnum = doc.ID;
					// A new entry starts with an empty expiry date and Initial status, which
					// GetDispositionDate reads as a date still to be worked out.
					retEntry.dateexpire = BelviZaEmptyTime.Value;
					retEntry.retainstatus = (long)RetentionStatus.RetainStatusInitial;
					retEntry.lcnum = 0;
					retEntry.itemtypenum = doc.DocumentTypeID;
					op.Insert( retEntry );
				}
				return true;
			}
			return false;
		}


		private bool RemoveFromDynamicRetention( long docID )
		{
			DataOperation op = this.NewDataOperation();

			return op.Execute( _removeFromDynamicRetentionQuery, docID ) > 0;
		}

		/// <summary>
		/// Marks an entry in the Dynamic Retention table as ready for purge,
		/// so that it gets deleted on a PurgeDocs call if the checkbox is checked (or used to purge
		/// a document immediately if the forcepurge flag is set).
		/// </summary>
		/// <param name="docID">The item num we want to mark as ready for dynamic retention.</param>
		/// <returns>True if the marking was successfull, false otherwise.</returns>
		internal bool MarkDynamicRetentionItemForPurge( long docID )
		{
			DataOperation op = this.NewDataOperation();

			docretdynamic entry = op.Execute<docretdynamic>( _getDynamicRetentionQuery, docID );

			if( entry != null )
			{
				entry.retainstatus = (long)RetentionStatus.RetainStatusExpired;
				op.Update( entry );
				return true;
			}

			return false;
		}

		/// <summary>
		/// Sets the expiration date for an entry in the Dynamic Retention table, so that it gets deleted
		/// on a call to StoredProcedureWrapper.PurgeDocs (if the checkbox is checked), or a call to
		/// Session.PurgeDocument with the ForceDynamicRetentionDocumentPurge flag set.
		/// </summary>
		/// <param name="docID">The item num who's dynamic retention's expiration date you want to reset.</param>
		/// <param name="newdate">The new date you wish to use as the expiration date.</param>
		/// <returns>True if successfull, false otherwise.</returns>
		internal bool SetDynamicRetentionExpirationDate( long docID, DateTime newdate )
		{
			using( ObtainSustainedConnection() )
			{
				DataOperation op = this.NewDataOperation();

				docretdynamic entry = op.Execute<docretdynamic>( _getDynamicRetentionQuery, docID );

				if( entry != null )
				{
					entry.dateexpire = newdate;
					// Setting the empty time makes the status Initial; any real date makes it
					// Update.
					entry.retainstatus = ( ( newdate == BelviZaEmptyTime.Value ) ? ( (long)RetentionStatus.RetainStatusInitial ) : ( (long)RetentionStatus.RetainStatusUpdate ) );
					op.Update( entry );

					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Marks an entry in the Dynamic Retention table as "Pending Update", so that if EvaluateDocRetention gets called,
		/// it will calculate a date of expiration based on the current lifecycle it is in.
		/// </summary>
		/// <param name="docID">The item num of the dynamic retention table entry we want to mark as needing update.</param>
		/// <returns>True if successfull, false otherwise.</returns>
		internal bool SetDynamicRetentionStatusToUpdate( long docID )
		{
			using( ObtainSustainedConnection() )
			{
				DataOperation op = this.NewDataOperation();

				docretdynamic entry = op.Execute<docretdynamic>( _getDynamicRetentionQuery, docID );

				if( entry != null )
				{
					// The same rule as above applies to the stored date: empty gives Initial,
					// anything else gives Update.
					entry.retainstatus = ( ( entry.dateexpire == BelviZaEmptyTime.Value ) ? (long)RetentionStatus.RetainStatusInitial : (long)RetentionStatus.RetainStatusUpdate );
					op.Update( entry );

					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// This function will mark an entry in the Dynamic Retention table as "Pending Update" if it is suspended.
		/// </summary>
		/// <param name="docID">The item num that we want to mark as "Pending Update" in the Dynamic Retention Table</param>
		/// <returns>True if successfull, false otherwise.</returns>
		internal bool SetDynamicRetentionStatusToUpdateIfExpired( long docID )
		{
			using( ObtainSustainedConnection() )
			{
				DataOperation op = this.NewDataOperation();

				docretdynamic entry = op.Execute<docretdynamic>( _getDynamicRetentionQuery, docID );

				// Only Suspended entries change, despite the method name; every other status
				// leaves the row alone and returns false.
				if( entry != null && entry.retainstatus == (long)RetentionStatus.RetainStatusSuspended )
				{
					entry.retainstatus = (entry.dateexpire == BelviZaEmptyTime.Value) ? ( (long)RetentionStatus.RetainStatusInitial ) : ( (long)RetentionStatus.RetainStatusUpdate );
					op.Update( entry );

					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Checks to see whether or not a document has been added to the Retention Exclusions table.
		/// </summary>
		/// <param name="document">The document to check for in the exclusions table.</param>
		/// <returns>True if the document is in the exclusions table, false otherwise.</returns>
		internal bool CheckRetentionExclusion( Document document )
		{
			DataOperation op = this.NewDataOperation();
			
			// A null result means there is no exclusion row; any returned value means the document
			// is excluded.
			return op.Execute( _doesDocretexclusionsEntryExistQuery, document.ID ) != default(object);
		}

		/// <summary>
		/// Inserts the document's ID into the Retention Exclusions Table, effectively excluding it
		/// from (future) document retention processing.
		/// </summary>
		/// <param name="docID">The document's ID to exclude.</param>
		/// <param name="reason">The reason for the exclusion.</param>
		internal bool ExcludeFromRetention( long docID, string reason )
		{
			using( ObtainSustainedConnection() )
			{
				// Can't use datetime.Now, since the SQL date will be supplied. Create a new date
				// by only using the year, month, day, hour and minute.
				DataOperation op = this.NewDataOperation();

				// Excluding a document twice inserts nothing and returns false.
				if( op.Execute( _doesDocretexclusionsEntryExistQuery, docID ) == null )
				{
					docretexclusions exclusion = new docretexclusions();
					exclusion.itemnum = docID;
					exclusion.usernum = this._session.User.ID;
					exclusion.reasonexclude = reason;
					DateTime curDate = DataSource.GetDataSourceTime( _session.DataSourceName );
					// The database server's clock is used and cut to whole minutes, so seconds are
					// dropped: 10:42:37 is stored as 10:42:00.
					exclusion.dateexclude = new DateTime( curDate.Year, curDate.Month, curDate.Day, curDate.Hour, curDate.Minute, 0 );

					return op.Insert( exclusion );
				}
			}
			return false;
		}

		/// <summary>
		/// Deletes a document from the Retention Exclusion table, effectively including it in (future) document retention processing.
		/// </summary>
		/// <param name="docID">The document to include.</param>
		internal bool RemoveRetentionExclusion( long docID )
		{
			DataOperation op = this.NewDataOperation();

			return op.Execute( _removeRetentionExclusionQuery, docID ) > 0;
		}

        #region Move to / Remove from Recycle Bin Functionality

		/// <summary>
		/// This method will move a document to the trash can. It will automatically
		/// grab the user ID from the session object and will set the date deleted to 
		/// the current date and time that the server is using.
		/// </summary>
		internal void MoveToTrash(Document document)
        {
			var coreDoc = document as CoreDocument;
			Guard.VerifyArgumentNotNull( coreDoc, "CoreDocument", null );

            // Update deleted user and date deleted of the CoreDocument first
			coreDoc.DeleteUserID = this._session.User.ID;
			TrashCan trashEntry = new TrashCan(_session, coreDoc);
            DataOperation op = this.NewDataOperation();
            op.Insert( trashEntry );
        }

        /// <summary>
        /// This method will remove a document from the trash can.  The function looks up
        /// the document by its ID and deletes all entries in the trash can table for that
        /// id.
        /// </summary>
        internal void RemoveFromTrash( Document document )
        {
			DatabaseContext context = new DatabaseContext( this._session.DataSourceName );
			context.Execute(_deleteTrashCanQuery, document.ID);
        }

		internal IEnumerable<AggregateDataObject> GetDeletedDocumentsForUser()
		{
			var context = new DatabaseContext( this._session.DataSourceName );
			return context.Execute( _getDeletedDocsByUsernumQuery, this._session.User.ID );
		}

        #endregion

        #region Document Purging Functionality
        /// <summary>
        /// This method will purge the document, removing all trace of the document from
        /// the OnBase system.  This will leave only IDStar Events that the document
        /// has existed.  This call can be made from the server only.  The WebService is not
        /// meant to be able to invoke the method.
        /// </summary>
        /// <param name="document">The document to purge.</param>
        internal void PurgeDocument(CoreDocument document, PurgeFlags flags )
        {
			// A document that has never been saved has no ID above zero and cannot be purged.
			Guard.VerifyArgumentGreaterThanZero(document.ID, "document ID");

			DataOperation op = this.NewDataOperation();

			// Every delete in this block goes through one sustained connection, so the purge
			// reuses that connection instead of opening one per statement.
			using( ObtainSustainedConnection() )
			{
				// try and grab a list of auxillary pages to delete
                DocumentPageList pagesBeingDeleted = null;
                
                // The page list is read before any itemdatapage or revnotetable row is deleted,
                // because afterwards nothing would be left to tell which files lie on disk.
                if( FlagUtility.IsFlagSet( flags, PurgeFlags.DeleteFileSystemFiles ) && document.IsCoreDocument )
				    pagesBeingDeleted = document.GetAllPagesForPurge();

				// IntermediateOnly controls the whole block of table deletes, including the
				// itemdata row itself.
				if( FlagUtility.IsFlagSet( flags, PurgeFlags.IntermediateOnly ) )
				{
					op.Execute(_deleteFolderxItemQuery, document.ID);
					
					// Delete entries only if at least one exists
					NoteList notes = Note.GetNotes( document, false );
					if (notes.Count > 0)
					{
						// Eventlog note removals
						EventManager.DocumentEventProperties dep = new EventManager.DocumentEventProperties();
						// One DeleteNote event is raised per note before the rows are deleted,
						// while the note objects are still available to describe them.
						foreach( Note note in notes )
						{
							dep.Note = note;
							EventManager.OnDocumentEvent( _session, document, EventManager.DocumentEventType.UpdateDocument, 
								EventManager.DocumentEventFlags.DeleteNote, dep );
						}
						
						// The note query is given the document ID twice, once for ITEMNUM and once
						// for NOTEITEMNUM; both branches also require a value above zero, so an ID
						// of 0 deletes nothing.
						op.Execute(_deleteNoteTableQuery, document.ID, document.ID);
					}					

					op.Execute(_deleteTrashCanQuery, document.ID);
					// Compound items are removed whether the document is the parent (ITEMNUM) or
					// the child (CHILDITEMNUM), which is why the ID is passed twice.
					op.Execute(_deleteCompoundItemsQuery, document.ID, document.ID);

					op.Execute(_deleteOriginalFilenameQuery, document.ID);
					op.Execute(_deleteMarkupItemQuery, document.ID);

					op.Execute(_deleteUnityFormLogQuery, document.ID);
					op.Execute(_deleteUnityFormInstanceQuery, document.ID);
					op.Execute(_deleteRMObjectDocumentsQuery, document.ID);

					// Remove this document from dynamic, exclusions, history, and bcfacesheetqueue retention tables
					op.Execute( _deleteDocRetDynamicQuery, document.ID );
					op.Execute( _deleteDocRetExclusionsQuery, document.ID );
					op.Execute( _deleteDocRetHistoryQuery, document.ID );

					op.Execute(_deleteBcFaceSheetQueueQuery, document.ID); 

					op.Execute(_deleteAdHocOCRQuery, document.ID); 
					op.Execute(_deleteZoneOCRDocQuery, document.ID);
					op.Execute(_deleteZoneOCRDataFieldQuery, document.ID);

					op.Execute(_deletePageReferenceQuery, document.ID);

                    // Remove from revnotetable, docHash and check-outs tables
					op.Execute(_deleteRevNoteEntriesForItemnumQuery, document.ID);
					op.Execute(_deleteDocHashEntriesForItemnumQuery, document.ID);
					op.Execute(_deleteItemFromCheckOutTable, document.ID);
					op.Execute(_deleteItemFromBatchDocsSequenceTable, document.ID);

					// Only remove sequencexitem entries when a scan queue uses the imprinter.
					foreach (ScanQueue scanQueue in ScanQueue.GetScanQueues( _session ))
					{
						if (scanQueue.KodakImprinter)
						{
							op.Execute(_deleteSequencexItemQuery, document.ID);
							break;
						}
					}

					op.Execute(_deleteStmtAddByInstQuery, document.ID);
					op.Execute(_deleteDocTracDocExceptionQuery, document.ID);
					// The itemdata row is deleted here, yet the tables cleared after it are still
					// keyed on the same document ID.
					op.Execute(_deleteItemDataQuery, document.ID);

					op.Execute(_deleteGeoLocationEntriesQuery, document.ID);
					op.Execute(_deleteDocLockEntriesForDocumentQuery, document.ID);

					// Remove media file entries, and the media item once nothing references it
					mpmediafile mediaFile = op.Execute<mpmediafile>( _getMediaFileEntryByDocID, document.ID );
					// The media item itself is deleted only when no other mpmediafile row still
					// points to it and it is not flagged DoNotDelete.
					if (mediaFile != null)
					{
						op.Execute( _deleteMediaFileEntriesQuery, document.ID );
                        if( op.Execute( _doesMediaFileExistQuery, mediaFile.mpmedianum ).GetSqlCount( mpmediafile.Columns.MPMEDIANUM ).Value == 0 )
						{
							mpmedia mediaItem = op.Execute<mpmedia>( _getMediaItemByMediaID, mediaFile.mpmedianum );
                            // mediaItem is used without a null check; the mpmedia row is assumed
                            // to exist whenever an mpmediafile pointed to it.
                            if( !FlagUtility.IsFlagSet( mediaItem.flags, MediaItem.MediaFlags.DoNotDelete ) )
								op.Execute( _deleteMediaItemQuery, mediaItem.mpmedianum );
						}
					}

					//remove any TPCF data still around from a failed conversion
					if ( LicenseManager.GetLicenseManager( this.DataSourceName ).IsProductLicensed( ProductTypes.Tpcf ) )
					{
                        op.Execute( _deleteTpcfDocQueueQuery, document.ID );
                        op.Execute( _deleteTpcfFailQueueQuery, document.ID );
                        op.Execute( _deleteTpcfDocErrorsQuery, document.ID );

                        // Zero is only a starting value; Conversion_CanPurgeFileIdentifiers always
                        // sets primaryItemNum before it returns.
                        long primaryItemNum = 0;
                        if ( Conversion_CanPurgeFileIdentifiers( op, document.ID, out primaryItemNum ) )
                        {
                            op.Execute( _deleteTpcfFileIdentifierQuery, primaryItemNum );
                        }

                        // When the purged document is the primary one, its relation rows are kept,
                        // because the child documents still refer to it.
                        if ( document.ID != primaryItemNum ) //don't delete anything if this is the primary doc
                        {
                            op.Execute( _deleteTpcfDocRelationChildQuery, document.ID ); 
                        } 
					}
				}
				#region remove auxillary pages
                if( FlagUtility.IsFlagSet( flags, PurgeFlags.AuxillaryPages ) )
                {
                    // AuxillaryPages removes every itemdatapage row for the document, across all
                    // revisions and renditions, not just one rendition.
                    op.Execute( _deleteAllPagesByItemNumQuery, document.ID );
                }
				#endregion // remove auxillary pages

				#region Remove Keywords
                if( FlagUtility.IsFlagSet( flags, PurgeFlags.IndexValues ) )
                {
					DocumentType.DeleteKeywordsOnDocument( document );
                }
				#endregion // Remove Keywords

                #region Remove Physical files from disk
				// The files are removed only after the database rows are gone, using the page list
				// captured at the start of the purge.
				if( FlagUtility.IsFlagSet(flags, PurgeFlags.DeleteFileSystemFiles) && pagesBeingDeleted != null )
				{
					foreach( DocumentPage page in pagesBeingDeleted )
					{
						// Each page is tried on its own; a failure on one page is swallowed so the
						// remaining pages and the transaction log step still run.
						try
                        {
                            // Legacy Behavior: Every page is attempted, and any exceptions that occur are
							//					swallowed and don't halt the purge.
                            PlatterManagement.Factory.GetDelete( _session ).DeletePageFromAllPlatters( page, FlagUtility.IsFlagSet( flags, PurgeFlags.ForceDeletePhysicalFile ) );
                        }
                        catch { }
					}
				}
				#endregion // remove physical files

                #region remove history

                // The transaction log query keeps the rows whose ACTION is 2, so even this flag
                // never clears the whole log for the document.
                if( FlagUtility.IsFlagSet( flags, PurgeFlags.TransactionLog ) )
                {
                    op.Execute(_deleteItemTransactionLogQuery, document.ID);
                }
				#endregion // remove history

            }
        }

		/// <summary>
		/// This call checks whether a document has an Auxiliary doc entry, and if it is the primary document
		/// of that auxiliary doc. 
		/// The filepaths used for auxiliary docs should not be deleted until all auxiliary
		/// pages that have been converted are deleted. The primary doc is the itemnum that
		/// is always associated with the filepath being converted.
		/// </summary>
		/// <param name="itemnumBeingPurged">The document which is being purged</param>
		/// <param name="primaryItemNum">The itemnum of the primary auxiliary item of which the owning itemnum is a child. 
		/// If the document is the primary item of an auxiliary, the itemnum itself is returned.</param>
		/// <returns>True if safe to purge file ids, false otherwise.</returns>
		private static bool Conversion_CanPurgeFileIdentifiers( DataOperation dop, long itemnumBeingPurged, out long primaryItemNum )
		{
			// Any child relation makes this document the primary of an auxiliary set, so its file
			// identifiers must stay while the children remain.
			if ( (long)dop.Execute( _auxDocCountQuery, itemnumBeingPurged ).GetSqlCount( tpcfdocrelation.Columns.CHILDITEMNUM ) > 0 )
			{
				//this is a primary piece of an auxDoc. Not safe to purge file id at the moment.
				primaryItemNum = itemnumBeingPurged;
                return false;
			}
			//is this doc an auxillary doc, and where does it live in the auxillary doc pack-tree?
            tpcfdocrelation rel = dop.Execute<tpcfdocrelation>( _docRelationQuery, itemnumBeingPurged );
            if ( rel != null ) //this is part of an auxDoc
			{
				//this is part of an aux doc
				primaryItemNum = rel.itemnum;
				//how many child nodes does this aux doc have?
				if ( dop.Execute( _auxDocCountQuery, rel.itemnum ).GetSqlCount( tpcfdocrelation.Columns.CHILDITEMNUM ) > 1 )
				{
                    return false;
				}
                // Even with this as the last child, the identifiers stay while the primary
                // itemdata row exists.
                if ( dop.Execute<itemdata>( _itemdataQuery, rel.itemnum ) != null )
				{
					//the primary document of this aux doc still exists
                    return false; 
				}
			}
			else
				primaryItemNum = itemnumBeingPurged;

			// Reached either for a document outside any auxiliary set or for the last child of a
			// primary that is already gone.
			return true;
		}
		#endregion //Document Purging

		#region Document/Rendition/Revision Loading/Saving Functions
		#region Document functions


		/// <summary>
		/// Runs a query and returns its results, with the visible display items
		/// attached in display order.
		/// </summary>
		private TDocumentResults GetDocumentResults<TDocumentResults>( IQuery query, List<QueryDisplayItem> displayItems ) where TDocumentResults:DocumentResults, new()
		{
			DataOperation op = this.NewDataOperation();
			// Only items marked Display are kept. They are sorted by display index because that
			// order must match the column order the query returns; with none kept, no Tag is set.
			if (displayItems != null)
			{
				// Skip display items that we don't want to display (unvisible).
				// Move display items to local homogenous list
				List<QueryDisplayItem> items = new List<QueryDisplayItem>();
				foreach (QueryDisplayItem item in displayItems)
				{
					if (item.Display)
					{
						items.Add(item);
					}
				}
				if (items.Count > 0)
				{
					// Display index dictates data column order from query.
					items.Sort(QueryDisplayItem.CompareByDisplayIndex);
					op.Tag = new QueryDisplayItemList(items);
				}
			}
			return query.ExecuteResultsAs< TDocumentResults >( op );
		}

		/// <summary>
		/// Creates the results of a compiled operation, with the visible display items
		/// attached in display order. An empty operation gives empty results.
		/// </summary>
		internal TDocumentResults GetDocumentResults<TDocumentResults>(CompiledOperation cop, List<QueryDisplayItem> displayItems) where TDocumentResults : DocumentResults, new()
		{
			// An empty compiled operation gives empty results without touching the database.
			if (cop.IsEmpty)
			{
				return new TDocumentResults();
			}

			DataOperation op = this.NewDataOperation();
			// This applies the same display-item filtering and ordering as the IQuery overload
			// above.
			if (displayItems != null)
			{
				// Skip display items that we don't want to display (unvisible).
				// Move display items to local homogenous list
				List<QueryDisplayItem> items = new List<QueryDisplayItem>();
				foreach (QueryDisplayItem item in displayItems)
				{
					if (item.Display)
					{
						items.Add(item);
					}
				}
				if (items.Count > 0)
				{
					// Display index dictates data column order from query.
					items.Sort(QueryDisplayItem.CompareByDisplayIndex);
					op.Tag = new QueryDisplayItemList(items);
				}
			}
			return op.CreateResults<TDocumentResults>(cop);
		}

		/// <summary>
		/// Checks whether the document has been destroyed by document retention.
		/// </summary>
		/// <param name="doc">The document to check.</param>
		/// <returns>True if a document retention destroy history entry exists.</returns>
		internal bool IsDestroyedByDocumentRetention( Document doc )
		{
			return NewDataOperation().Execute( _getDocRetHistoryCountQuery, doc.ID, BatchProcessType.DocumentRetentionDestroy )
				.GetSqlCount( docrethistory.Columns.ITEMNUM ).Value > 0;
		}

		/// <summary>
		/// Gets the date on which document retention destroyed the document.
		/// </summary>
		/// <param name="docID">The document number.</param>
		/// <returns>The process date, or null if no history entry exists.</returns>
		internal DateTime? RetentionDestroyedDate( long docID )
		{
			// Without a destroy history row, the null-conditional operator returns null instead of
			// throwing.
			return NewDataOperation().Execute<docrethistory>( _getDocRetHistoryQuery, docID, BatchProcessType.DocumentRetentionDestroy )?.processdate;
		}

		/// <summary>
		/// This function gets the documents associated with the redacted documents.
		/// </summary>
		/// <param name="sourceDocID">The document ID of the redacted document.</param>
		/// <returns>The related redacted documents.</returns>
		internal DocumentList GetRelatedRedactedDocuments( long sourceDocID )
		{
			IEnumerable<AggregateDataObject> docList = this.NewDataOperation().ExecuteList(
				_getRelatedRedactedDocumentsQuery, new Object[] { sourceDocID } );
			DocumentList results = new DocumentList();
			foreach( AggregateDataObject dao in docList )
			{
				results.Add( new CoreDocument( _session, 
					dao.GetDataObject<itemdata>() ) );
			}
			return results;
		}

		/// <summary>
		/// Gets the documentpage object for a given document/rev/rend and pageid (pagenumber).
		/// </summary>
		/// <param name="rendition">The rendition that we are retrieving the page for.</param>
		/// <param name="pageID">The page number that we are retrieving.</param>
		/// <returns>The document page object representing the current page.</returns>
		internal DocumentPage GetDocumentPageForRendition( Rendition rendition, long pageID )
		{
			DataOperation op = this.NewDataOperation();
			
			DocumentPage page = op.ExecuteAs<CoreDocumentPage>( _itemdataPageForUnityQuery, 
				rendition.DocumentID, rendition.RevisionID, rendition.ID, pageID );

			// Only a page that was found is tied to the rendition; a missing page comes back as
			// null.
			if (page != null)
			{
				page.Rendition = rendition;
			}

			return page;
		}

		/// <summary>
		/// Gets the number of pages in an itemdatapage for a given document/rev/rend combination
		/// </summary>
		/// <param name="rendition">The rendition that we are retrieving the page count for.</param>
		/// <returns>The number of pages that exist in the DBMS for that rendition</returns>
		internal long GetPageCountForRendition( Rendition rendition )
		{
		    return NewDataOperation().Execute( _getItemDataPageCountForRenditionQuery, 
				rendition.DocumentID, rendition.RevisionID, rendition.ID ).GetSqlCount( itemdatapage.Columns.ITEMNUM ).Value;
		}

		/// <summary>
		/// Loads all revisions/renditions/pages associated with a given document object.
		/// </summary>
		/// <param name="doc">The document to load the revisions/renditions/pages that are associated with it.</param>
		/// <returns>A readonly list of all revisions (and hence renditions) associated with the document.</returns>
		internal RevisionList LoadRevisions( Document doc )
		{
			return this.LoadRevisions( doc, false );
		}

        /// <summary>
		/// Loads all revisions/renditions/pages associated with a given document object.
        /// Optionally, will only load the first page of each rendition; all pages if false.
		/// </summary>
		/// <param name="doc">The document to load the revisions/renditions/pages that are associated with it.</param>
		/// <param name="loadMinimalRevisionInformation">If true, will only load the first page of each rendition; all pages if false.</param>
		/// <returns>A readonly list of all revisions (and hence renditions) associated with the document.</returns>
		internal RevisionList LoadRevisions( Document doc, bool loadMinimalRevisionInformation )
        {
			// Create a dictionary that stores revisions, but lazy load their renditions at the end. This is so renditions
			// are not re-created within a nested loop. I return a readonly collection of the revisions at the end here.
			Dictionary<long, Revision> revisionDictionary = new Dictionary<long, Revision>();
			if ( !doc.IsNew)
			{
				using (this.ObtainSustainedConnection())
				{
					DataOperation op = this.NewDataOperation();
                    // The legacy code for 'dominantrenditions' would load all renditions but ignore their pages unless only the first page needed to be loaded
					// This version will filter out all non-first pages from queries when not required.
					IQuery activeQuery = loadMinimalRevisionInformation ? _itemdataPageFirstPageQuery : _itemdataPageQuery;
					// In minimal mode the second argument 0 picks ITEMPAGENUM 0, which gives only
					// the first page of each rendition.
					object[] queryArgs = loadMinimalRevisionInformation ? new object[] { doc.ID, 0 } : new object[] { doc.ID };
					// The pages come ordered by revision descending, then file type, then page
					// number, so revisions enter the dictionary newest first and each rendition
					// receives its pages in page order.
					using ( DataObjectResults< CoreDocumentPage > pageResults = activeQuery.ExecuteResultsAs<DataObjectResults< CoreDocumentPage >>( op, queryArgs ) )
					{
						foreach ( DocumentPage page in pageResults )
						{
							Revision rev;

							// A revision is created the first time one of its pages appears; later
							// pages of that revision reuse it, so each revision is built once.
							if( !revisionDictionary.TryGetValue(page.RevisionID, out rev) )
							{
								rev = new Revision(_session, doc, page.RevisionID, page.FileTypeID);
								revisionDictionary.Add(page.RevisionID, rev);
							}

							Rendition newRend = rev.GetRendition(page.FileTypeID);
							newRend.AddPageInternal(page);
							newRend.DocumentID = page.DocumentID;
							newRend.RevisionID = page.RevisionID;
							newRend.FileTypeID = page.FileTypeID;
							newRend.IsNew = false;
							newRend.IsDirty = false;
						}
					}

					using( DataObjectResults< revnotetable > modifyingRendResults = _revnoteTableQuery.ExecuteResultsAs<DataObjectResults< revnotetable >>( op, doc.ID ) )
                	{
						foreach ( revnotetable revNoteTable in modifyingRendResults )
                		{
							// Revnote rows for revisions that have no pages are skipped, so a
							// revision with no pages never shows up in the result.
							if ( revisionDictionary.ContainsKey ( revNoteTable.docrevnum ) )
                			{
								Rendition modifyingRend;
								//check to see if this is a deleted rend first.
								using( _session.Security.OverrideDocumentTypePrivilegeChecks( DocumentPrivilege.RetrieveDeletedRenditions ) )
								{ // if we didn't have retrieve deleted renditions privileges, GetRendition() would have created a new rend
									modifyingRend = revisionDictionary[revNoteTable.docrevnum].GetRendition(revNoteTable.filetypenum); 
								}
								// The rendition found must match the revnote row on revision, file
								// type and document; a mismatch means the table is inconsistent
								// and loading stops with an exception.
								if ( modifyingRend.revnotetable.docrevnum == revNoteTable.docrevnum &&
									modifyingRend.revnotetable.filetypenum == revNoteTable.filetypenum &&
									modifyingRend.revnotetable.itemnum == revNoteTable.itemnum )
                				{
									modifyingRend.SetRevNoteTableFromDatabase( revNoteTable );
                				}
                				else
                				{
									throw new InvalidOperationException( "Invalid revnotetable entry found." );
                				}
							}
						}
					}
				}
			}

            // Lazy load revisions at very end - avoids loading renditions more than once.
            // Lazy load renditions as well. This will lazyload a rendition of each particular fileTypeId.
            RevisionList allRevList = new RevisionList();
            allRevList.AddRange(revisionDictionary.Values);
            // The caller receives a read-only list; a new document gives an empty list.
            allRevList.MakeReadOnly();
            return allRevList;
		}

		/// <summary>
		/// This call is only used directly via the client, and is used to save 
		/// an un-unique rendition object to the server, where no pages have been added to it.
		/// </summary>
		/// <param name="document">Document to which the rendition belongs.</param>
		/// <param name="rendition">The rendition we wish to insert (must be new)</param>
		internal void SaveRenditionNoPages( Document document, Rendition rendition )
		{
            WhereClause where = new WhereClause();
			where.Add( (string)revnotetable.Columns.ITEMNUM, document.ID );
			where.Add( (string)revnotetable.Columns.FILETYPENUM, rendition.FileType.ID );
            where.Add( (string)revnotetable.Columns.DOCREVNUM, rendition.RevisionID );
            
			revnotetable RenditionNote = rendition.revnotetable;
            
			DataOperation op = this.NewDataOperation();
			// Dirty is checked before New; a note that is neither is not written, yet both flags
			// are still cleared below.
			if (RenditionNote.IsDirty)
			{
				op.Update<revnotetable>(RenditionNote, where);
			}
			else if (RenditionNote.IsNew)
			{
				RenditionNote.itemnum = document.ID;
				// The rendition date comes from the database server's clock, not from the local
				// machine.
				rendition.Date = DataSource.GetDataSourceTime( _session.DataSourceName );
				op.Insert<revnotetable>(RenditionNote);
			}
			RenditionNote.IsDirty = false;
			RenditionNote.IsNew = false;
		}

		/// <summary>
		/// Delete a Rendition (and all the pages it contains)
		/// </summary>
		/// <param name="rendition"></param>
		internal void DeleteRendition( Rendition rendition )
		{
			// Need to delete the pages from itemdatapage before deleting the note.
			// Otherwise, the page fetch will fail on NULL note.revnotetable.
			this.DeleteAllPages( rendition.DocumentID, rendition.RevisionID, rendition.FileTypeID );
			this.deleteFromRevnoteTable( rendition );
		}

        /// <summary>
        /// Delete the rendition note row from the revnotetable.
        /// </summary>
		private void deleteFromRevnoteTable( Rendition rendition )
		{
			long docID = rendition.Document.ID;
			long docRevNum = rendition.RevisionID;
			long fileTypeID = rendition.FileTypeID;
			// The document ID here comes from rendition.Document, while DeleteRendition deletes
			// pages by rendition.DocumentID; the two are expected to match.
			this.NewDataOperation().Execute( _deleteRevnotetableEntryQuery, docID, docRevNum, fileTypeID );
        }

		/// <summary>
		/// Attempts to save/insert a rendition and all of it's pages into the DBMS.
		/// </summary>
		/// <param name="document">Document to which the rendition belongs.</param>
		/// <param name="rendition">The rendition we wish to insert (must be new)</param>
		internal void SaveRendition( Document document, Rendition rendition )
		{
			using (this.ObtainSustainedConnection())
			{
				WhereClause where = new WhereClause();
				where.Add( (string)revnotetable.Columns.ITEMNUM, document.ID );
				where.Add( (string)revnotetable.Columns.FILETYPENUM, rendition.FileType.ID );
				where.Add( (string)revnotetable.Columns.DOCREVNUM, rendition.RevisionID );

				revnotetable RenditionNote = rendition.revnotetable;
				
				// Pages are written only when the revnote row is new. An existing rendition
				// updates just its note and leaves the pages as they are.
				if( !RenditionNote.IsNew )
				{
					if( RenditionNote.IsDirty )
					{
						this.NewDataOperation().Update<revnotetable>( RenditionNote, where );
					}
				}
				else
				{
					RenditionNote.itemnum = document.ID;
					rendition.Date = DataSource.GetDataSourceTime( _session.DataSourceName );
					this.NewDataOperation().Insert<revnotetable>( RenditionNote );
					this.persistPages( rendition.Pages, document.ID, RenditionNote.filetypenum, RenditionNote.docrevnum );
				}
				RenditionNote.IsDirty = false;
				RenditionNote.IsNew = false;
			}
		}
		
		/// <summary>
		/// Called internally to copy all revnote entries from one document to another.
		/// </summary>
		/// <param name="revnotes">The list of rev note entries to insert.</param>
		/// <param name="destDocID">The destination document's ID</param>
		/// <param name="newDocDate">The destination document's new date.</param>
		internal void CopyRevNotes( List<revnotetable> revnotes, long destDocID, DateTime newDocDate )
		{
			// Need to set document number (itemnum) and the doc date for each entry to the current doc date
			foreach( revnotetable revnote in revnotes )
			{
				revnote.itemnum = destDocID;
				// Each copied note is forced to revision 0 and given the destination's date,
				// whatever revision it came from.
				revnote.docrevnum = 0;
				revnote.docrevdate = newDocDate;
			}

			// run the insert now
			using( ObtainSustainedConnection() )
			{
				this.NewDataOperation().Insert( revnotes, true );
			}
		}

		/// <summary>
		/// Saves an auxillary array of pages to the DBMS.
		/// </summary>
		/// <param name="pages">Pages to save to DBMS</param>
		private void persistPages( DocumentPageList pages, long docId, long fileTypeId, long revisionId )
		{
			// Page numbers are assigned from zero in list order, which overwrites any number
			// already on a page: the third page in the list gets Page 2.
			using (this.ObtainSustainedConnection())
			{
				// automatically set page numbers
                long pageNum = 0;
				foreach( CoreDocumentPage p in pages )
				{
					p.DocumentID = docId;
					p.FileTypeID = fileTypeId;
					p.Page = pageNum;
					p.RevisionID = revisionId;
					this.SaveDocumentPage( p );
					pageNum++;
				}
			}
		}

		#endregion
		#region Page functions
		/// <summary>
		/// Gets the itemdata row for a document.
		/// </summary>
		/// <param name="docID">DocumentID to get the itemdata row for</param>
		/// <returns>The itemdata object, or null if none exists.</returns>
		internal itemdata GetItemData( long docID )
		{
			DataOperation op = this.NewDataOperation();
			return op.Execute<itemdata>( _itemdataQuery, docID );
		}

		/// <summary>
		/// Retrieves all documentpages for a single document, for each 
		/// page in each rendition in each revision.
		/// </summary>
		/// <param name="doc">The document to retrieve pages for.</param>
		/// <returns>A non-modifiable array of all the pages for a document.</returns>
		internal DocumentPageList GetAllPagesForPurge( Document doc )
		{
			//revnote table holds all pieces needed to find a document's pages.
			//but, it only holds the latest pages on a given document. We have to iterate
			//revisions to find all pages in all revisions.
			RevisionList revs = this.LoadRevisions( doc );
			DocumentPageList pages = new DocumentPageList();

			foreach ( Revision r in revs )
			{
				foreach ( Rendition d in r.Renditions )
				{
					pages.AddRange( d.Pages );
				}
			}

			pages.MakeReadOnly();

			return pages;
		}

		/// <summary>
		/// Inserts a new page or updates a changed page in the DBMS.
		/// </summary>
		/// <param name="page">The page to save.</param>
		internal void SaveDocumentPage( CoreDocumentPage page )
		{
			this.SaveDocumentPage( page, null );
		}

		/// <summary>
		/// Inserts a new page or updates a changed page in the DBMS.
		/// </summary>
		/// <param name="page">The page to save.</param>
		/// <param name="setColumns">The columns to update, or null for all columns.</param>
		internal void SaveDocumentPage( CoreDocumentPage page, string[] setColumns )
		{
			if( page.IsNew )
			{
				this.Insert( page );
			}
			else if( page.IsDirty )
			{
				// The update is matched against the page's old key values, so a page whose key
				// fields changed is still found. A null setColumns updates every column.
				page.Update( this.NewDataOperation(), page.WhereClauseForOldValue, setColumns );
			}
			// Both flags are cleared on every call, even when nothing was written.
			page.IsNew = false;
			page.IsDirty = false;
		}
		#endregion

		#region Checkout functions
        #region DataSource Read Requests
        /// <summary>
		/// Returns a boolean telling us if an item has been checked out 
		/// in the standard check out table/complex object.  
		/// Out's an object telling us what type of Checkout Item
		/// Object it is.
		/// </summary>
		/// <param name="docId">Document Id to check the checkout state for</param>
		/// <param name="coItem">Item to be returned to the User/Server</param>
		/// <returns>Boolean telling us if the specified DocumentID has a Check out item in the dbms.</returns>
		internal bool GetStandardCheckOut( long docID, out CheckOutItemStandard coItem )
		{
			DataOperation op = this.NewDataOperation();
			coItem = op.ExecuteAs<CheckOutItemStandard>( _getStandardCheckoutItemByItemnumQuery, docID );
			return ( coItem != null );
		}
		/// <summary>
		/// Returns a boolean telling us if an item has been checked out 
		/// in the standard check out table/complex object.  
		/// </summary>
		/// <param name="docId">Document Id to check the checkout state for</param>
		/// <returns>Boolean telling us if the specified DocumentID has a Check out item in the dbms.</returns>
		internal bool IsCheckedOutStandard( long docID )
		{
			return NewDataOperation().Execute( _doesDoccheckoutEntryExistQuery, docID ) != null;
		}

		/// <summary>
		/// Returns a boolean telling us if an item has been checked out 
		/// in the persistent check out table.  
		/// </summary>
		/// <param name="docId">Document Id to check the checkout state for</param>
		/// <returns>Boolean telling us if the specified DocumentID has a Check out item in the dbms.</returns>
		internal bool IsCheckedOutPersistent( long docID )
		{
			return NewDataOperation().Execute( _doesCheckouttableEntryExistQuery, docID ) != null;
		}

		#endregion
		#region Multiple CheckOuts

		/// <summary>
		/// This method removes the checked out entries for a specific document and revision.
		/// </summary>
		/// <param name="coItem">The check out item to remove.</param>
		internal bool RemoveStandardCheckOut( CheckOutItemStandard coItem )
     	{
     		DataOperation op = this.NewDataOperation();
    		return op.Execute( _removeStandardCheckoutItemQuery, coItem.DocumentID, coItem.DocumentRevisionNumber ) > 0;
 		}


		/// <summary>
		/// Gets the list of standard CheckOutItems from the server.  If the user
		/// wants check out items for all users he/she may pass true for allUsers param.
		/// </summary>
		/// <param name="allUsers">Boolean telling us if we want the item from all users
		/// or just the user that has made the server call.</param>
		/// <returns>A list of the checked out items.</returns>
		internal CheckOutItemStandardList GetAllStandardCheckOuts( bool allUsers )
		{
			DataOperation op = this.NewDataOperation();
			if ( !allUsers )
    			return op.ExecuteListAs<CheckOutItemStandardList>( _getStandardCheckoutItemsByUsernumQuery, _session.User.ID );
			else			
				// Matching every document number other than 0 returns all CheckoutItemStandards.
				return op.ExecuteListAs<CheckOutItemStandardList>( _getAllStandardCheckoutItemsQuery, 0 );
		}
		#endregion
		#endregion

		#region Document Lock functions
		/// <summary>
		/// Gets the DocLock entries for a document based on a variety of conditions.
		/// This method returns the list in an unsorted order.
		/// </summary>
		/// <param name="document">The document to query the DocLock entries for.</param>
		/// <returns>a list of DocLock entries.</returns>
		internal DataObjectList<doclock> GetDocLockEntriesForDocument( Document document )
		{
			if ( !document.IsNew )
				return NewDataOperation().ExecuteList<doclock>( _getDocLockEntriesQuery, document.ID );
			return new DataObjectList<doclock>();
		}

		/// <summary>
		/// Applies a lock to a document based on lock reasons.
		/// </summary>
		/// <param name="document">The document to lock.</param>
		/// <param name="lockreason">The reason for the lock.</param>
		/// <param name="userID">The userID that locked the file (for non-modal locks).</param>
		/// <param name="folderID">The folderID that locked the file (for non-modal locks).</param>
		/// <returns>The created DocLock entry.</returns>
		internal doclock ApplyDocLockToDocument( Document document, DocLockReason lockreason, long userID, long folderID )
		{
			doclock id = new doclock();
			id.itemnum = document.ID;
			id.usernum = userID;
			id.foldernum = folderID;
			id.lockreason = (long)lockreason;
			// The lock time comes from the local clock, not from the database server time used
			// elsewhere in this class.
			id.datelocked = DateTime.Now;
			Insert( id );
			return id;
		}

		/// <summary>
		/// Removes a DocLock based on matching document and DocLockReason.
		/// </summary>
		/// <param name="document">The document to remove the lock from.</param>
		/// <param name="lockreason">The document lock reason which identifies the lock.</param>
		internal void RemoveDocLockOnDocument( Document document, DocLockReason lockreason )
		{
			doclock id = new doclock();
			id.itemnum = document.ID;
			id.lockreason = (long)lockreason;
			WhereClause where = new WhereClause();
			where.Add( (string)doclock.Columns.ITEMNUM, document.ID );
			where.Add( (string)doclock.Columns.LOCKREASON, (long)lockreason );
			// The lock row is matched by document and lock reason only, so every lock with that
			// reason on the document is removed.
			NewDataOperation().Delete( id, where );
		}
		
		/// <summary>
		/// Queries the datasource to see if the document contains a DocLock entry for
		/// a type of DocLock that was unknown to our handlers.
		/// </summary>
		/// <param name="document">The document to query the DataSource for.</param>
		/// <returns>True if an unknown type of DocLock is applied to the document.</returns>
		private bool checkForUnknownDocLockEntries( Document document )
		{
			if ( !document.IsNew )
			{
				DataObjectList<doclock> docLockEntries = NewDataOperation().ExecuteList<doclock>( _getDocLockEntriesQuery, document.ID );
				foreach ( doclock doc in docLockEntries )
				{
					// A lock reason whose handler reports an Unknown lock type counts as unknown.
					if ( DocumentLocks.GetDocumentLockHandlerForLockReason( (DocLockReason)doc.lockreason ).LockType == DocLockLockTypes.Unknown )
                        return true;
                }
			}
			return false;
		}

		/// <summary>
		///	This will poll the DocLock table entries for the specified <paramref name="lockReason"/> and 
		/// return false if no record exists for that document and lockreason. 
		/// </summary>
		/// <param name="document">The document we are using to get the Doclock</param>
		/// <param name="userID">The userID of the lock.</param>
		/// <param name="lockTime">The datetime of the lock.</param>
		/// <param name="lockReason">The DocLockReason for the Doclock.</param>
		/// <returns>True if a lock with the lock reason exists.</returns>
		private bool checkDocLockTableLock( Document document, out long userID, out DateTime? lockTime, DocLockReason lockReason )
		{
			// The out values start at zero and null, so callers see those values when no lock is
			// found.
			userID = 0;
			lockTime = default(DateTime?);
			// call to the database to check for entries in DocLocks
			if ( !document.IsNew )
			{
				doclock prtlock = NewDataOperation().Execute<doclock>( _getDocLockEntryWithLockReasonQuery, document.ID, lockReason );
				if ( prtlock != null )
				{
					lockTime = prtlock.datelocked;
					userID = prtlock.usernum;
					return true;
				}
			}
			return false;
		} 

		/// <summary>
		/// Checks to see whether or not a document is locked for record management purposes.
		/// If the <see cref="DocLockReason">DocLockReason</see> is <see cref="DocLockReason.FileRecord">FileRecord</see> or
		/// <see cref="DocLockReason.FileNonRecord">FileNonRecord</see>, then it is locked.
		/// </summary>
		/// <param name="document">The document to check record management lock status for.</param>
		/// <param name="userID">The user who locked the file (if locked), 0 if no lock was found.</param>
		/// <param name="lockTime">The date the file was locked. Null if no lock found.</param>
		/// <returns>False if the document can be deleted, true if it is locked against deletion.</returns>
		internal bool CheckRecordsManagementLock( Document document, out long userID, out DateTime? lockTime )
		{
			// FileRecord is checked before FileNonRecord; the out values describe whichever lock
			// is found first.
			if ( checkDocLockTableLock( document, out userID, out lockTime, DocLockReason.FileRecord ) )
				return true;

			// Check for Non-Release type locks
			if ( checkDocLockTableLock( document, out userID, out lockTime, DocLockReason.FileNonRecord ) )
				return true;
			
			// No locks found.
			return false;
		}

		/// <summary>
		/// Checks if the file has a an External clinical document lock applied to it.
		/// </summary>
		/// <param name="document">The document to query the DataSource for.</param>
		/// <param name="userID">The userID of the doclock if it exists.</param>
		/// <param name="lockTime">The time the document was locked</param>
		/// <returns>True if an external clinical doc lock is applied, false otherwise.</returns>
		internal bool CheckExternalClinicalDocumentLock( Document document, out long userID, out DateTime? lockTime )
		{
			return checkDocLockTableLock( document, out userID, out lockTime, DocLockReason.ExternalClinicalDoc );
		}

		/// <summary>
		/// This call checks to see whether or not the document passed in as a parameter has a document retention lock.
		/// </summary>
		/// <param name="document">The document to check retention locks on.</param>
		/// <param name="userID">An output variable to hold the user ID of the locking user.</param>
		/// <param name="lockTime">An output variable to hold the time that the document retention lock was placed on the document.</param>
		/// <returns>True if document has a lock on it, false otherwise.</returns>
		internal bool CheckDocumentRetentionLock( Document document, out long userID, out DateTime? lockTime )
		{
			return checkDocLockTableLock( document, out userID, out lockTime, DocLockReason.DocumentRetention );
		}

		/// <summary>
		/// True when the document holds any of the requested locks: a doc lock entry whose type is
		/// in <paramref name="doclockTypes"/> (for LockTypes.DocumentLock), a persistent check-out
		/// (for check-in or check-out), or a lock manager entry for the other lock items.
		/// </summary>
		internal bool IsDocumentLocked( Document document, LockTypes lockType, DocLockLockTypes doclockTypes )
		{
			if ( FlagUtility.IsFlagSet( lockType, LockTypes.DocumentLock ) )
			{
				foreach ( doclock entry in GetDocLockEntriesForDocument( document ) )
				{
					if ( ( DocumentLocks.DocLockReasonToLockTypes( (DocLockReason)entry.lockreason ) & doclockTypes ) != DocLockLockTypes.None )
						return true;
				}
			}
			if ( ( FlagUtility.IsFlagSet( lockType, LockTypes.DocCheckIn ) || FlagUtility.IsFlagSet( lockType, LockTypes.DocumentCheckOut ) )
				&& CheckOutItemPersistent.TryGetCheckOutItem( _session, document, out CheckOutItemPersistent _ ) )
				return true;
			LockManager lockManager = new LockManager( _session );
			foreach ( LockableItem item in document.parseAndBuildLockableItemList( lockType ) )
			{
				if ( lockManager.IsLocked( item, out LockableItem _ ) )
					return true;
			}
			return false;
		}
		#endregion //Document Lock functions

		#region Save/Delete functions

		/// <summary>
		/// Saves the Document to the DBMS, and keeps its dynamic
		/// retention entry in step with its document type.
		/// </summary>
		internal void SaveDocument( CoreDocument doc )
		{
			if( doc.IsNew )
			{
				// Try and insert the item data now.
				this.Insert( doc );
			}
			else if( doc.IsDirty )
			{
				using( ObtainSustainedConnection() )
				{
					WhereClause where = new WhereClause();
					where.Add( (string)itemdata.Columns.ITEMNUM, doc.ID );

					this.NewDataOperation().Update<CoreDocument>( doc, where );

					// Check to see if the document changed from a document type that requires dynamic retention
					if( doc.PreviousDocumentTypeID != doc.DocumentTypeID )
					{
						// Find must return the previous type; if it returns null, the call on the
						// next line fails.
						DocumentType oldType = DocumentType.GetDocumentTypes( _session.DataSourceName ).Find( doc.PreviousDocumentTypeID );
						if( oldType.GetRetentionType() == RetentionType.Dynamic )
							// Remove previous document type's dynamic retention entry
							this.RemoveFromDynamicRetention( doc.ID );
					}
				}
			}

			// Check for a Retention Type of Dynamic... We need to see if we have to insert a Dynamic Retention Table entry
			if( doc.GetRetentionType() == RetentionType.Dynamic )
			{
				using( ObtainSustainedConnection() )
				{
					DataOperation op = this.NewDataOperation();
					docretdynamic entry = op.Execute<docretdynamic>( _getDynamicRetentionQuery, doc.ID );
					if( entry == null )
					{
						// Add to the dynamic retention table
						this.AddToDynamicRetention( doc );
					}
				}
			}

			doc.IsNew = false;
			doc.IsDirty = false;
		}


		#endregion
		#endregion

		#region Version Functions


		/// <summary>
		/// Gets the maximum version number for a document ID out of the revnotetable.
		/// </summary>
		/// <param name="docId">The document to find the revision number for.</param>
		/// <returns>The highest numbered revision number for a document.</returns>
		internal long GetHighestVersion( long docId )
		{
			// Convert.ToInt64 turns a database null into 0 when the document has no revnote rows.
			return Convert.ToInt64( NewDataOperation().Execute( _highestVerQuery, docId ).GetSqlMax( revnotetable.Columns.REVISIONNUM ) );
		}	
		#endregion	
		internal ItemRedactionList GetRedactionsForDocument( long docID, long revID )
		{
			return NewDataOperation().ExecuteListAs<ItemRedactionList>( 
				_getRedactionsByParentDocQuery, docID, revID );
		}

        /// <summary>
        /// Determines if a page file object is unique in the server
        /// </summary>
        /// <param name="page">The page to test for being unique</param>
        /// <returns>True if the page is unique, false if not</returns>
        internal bool IsPageFileUnique( DocumentPage page )
        {
            DataOperation op = this.NewDataOperation();
            // The page is unique when no itemdatapage row uses the same disk group, platter and
            // path, including the page's own row once it is saved.
            return op.Execute( _isPageFileUniqueQuery, 
				page.DiskgroupID, page.LogicalPlatterID, page.RelativePath ) == default(object);
		}

		/// <summary>
		/// Determines if a page file object is unique in the server
		/// </summary>
		/// <param name="DiskgroupID">The diskgroup to use when finding the relavent document page.</param>
		/// <param name="LogicalPlatterID">The logical platter to use when finding the relavent document page.</param>
		/// <param name="RelativePath">The relative path to use when finding the relavent document page.</param>
		/// <returns>True if the page is unique, false if not</returns>
		internal bool IsPageFileUnique(long DiskgroupID, long LogicalPlatterID, string RelativePath)
		{
			DataOperation op = this.NewDataOperation();
			return op.Execute( _isPageFileUniqueQuery, 
				DiskgroupID, LogicalPlatterID, RelativePath ) == default(object);	
		}

		/// <summary>
		/// Similar to IsPageFileUnique, this method determines whether the PIF is unique
		/// to this page and document. In this scenario, a page file is deemed unique if the
		/// relative path, diskgroup and logical platter ID are not being used in another document.
		/// </summary>
		/// <param name="page">The page that will be modified.</param>
		/// <returns>True if the path is used by another document, false if not.</returns>
		internal bool IsPageFileUsedByAnyOtherDocument( DocumentPage page )
		{
			DataOperation op = this.NewDataOperation();
			DataObjectList< itemdatapage > list = op.ExecuteList< itemdatapage >( 
				_isPageFileUniqueQuery, page.DiskgroupID, page.LogicalPlatterID, page.RelativePath );
			foreach ( itemdatapage p in list )
			{
				// Other pages of the same document do not count; only a row from a different
				// document makes the file shared.
				if ( page.DocumentID != p.itemnum )
					return true;
			}
			return false;
		}

        /// <summary>
        /// Deletes all pages from the server for the ItemNum.
        /// </summary>
        internal void DeleteAllPages( long itemNum)
        {
			this.NewDataOperation().Execute( 
				_deleteAllPagesByItemNumQuery, itemNum );
        }

		/// <summary>
		/// This method will delete all pages of the given document, revision and rendition.
		/// </summary>
		/// <param name="itemNum">The document number.</param>
		/// <param name="docRevNum">The revision number.</param>
		/// <param name="fileTypeID">The file type of the rendition.</param>
		internal void DeleteAllPages( long itemNum, long docRevNum, long fileTypeID )
		{
			this.NewDataOperation().Execute( 
				_deleteAllPagesByByItemNumRevisionNumFileTypeNumQuery, itemNum, docRevNum, fileTypeID );
		}
		/// <summary>
		/// Deletes the document page from the database server.
		/// </summary>
		/// <param name="page">The page to delete.</param>
		internal void DeletePage( DocumentPage page )
		{
			this.NewDataOperation().Execute( _deleteAllPagesByByPageNumItemNumRevisionNumFileTypeNumQuery, 
				page.Page, page.DocumentID, page.RevisionID, page.FileTypeID );
		}

		/// <summary>
		/// Used to query the DMA Items table and see if there is an OIID present in the row.
		/// </summary>
		/// <param name="documentID">The id of the document.</param>
		/// <returns>An Object containing the OIID, and document type in the dbms.</returns>
		internal dmaitems GetDMAItemsByDocumentID( long documentID )
		{
			DataOperation op = this.NewDataOperation();
			return op.Execute< dmaitems >( _dmaitemsIDQuery, documentID );
		}
    
		/// <summary>
		/// Used to query the DMA Items table and see if there is an OIID present in the row.
		/// </summary>
		/// <param name="oiid">The OIID we are using to search the DMA ITEMS table.</param>
		/// <returns>An Object containing the OIID, and document type in the dbms.</returns>
		internal dmaitems GetDMAItemsByOIID( string oiid )
		{
			DataOperation op = this.NewDataOperation();
			return op.Execute<dmaitems>( _dmaitemsOIIDQuery, oiid );
		}

        /// <summary>
        /// Inserts a new entry into the DMA items table with the document type. This method is used in
        /// a server scenario where the user is making a DMA Add. 
        /// </summary>
        /// <param name="documentTypeID">The document type number to place in the database.</param>
        /// <param name="oiid">The OIID for the DMA Item.</param>
        /// <returns>The abstract DMA item representing the newly inserted dmaitems.</returns>
        internal dmaitems InsertNewDMAItem( long documentTypeID, string oiid )
        {
			using ( this.ObtainSustainedConnection() )
			{
				dmaitems dma = new dmaitems();
				dma.oiid = oiid;
				dma.itemtypenum = documentTypeID;
                dma.doclastused = DataSource.GetDataSourceTime( this._session.DataSourceName );
				// The document number comes from the legacy key generator for documents, the same
				// key space that GetMaxNumKey reads.
				dma.itemnum = KeyGenerator.GenerateLegacyKey( this.DataSourceName, LegacyKeys.Document );

				this.NewDataOperation().Insert( dma );
				return dma;
			}
        }
		#region Form Editor

		/// <summary>
		/// Retrieves the XML objects from the server for the document and revision number
		/// passed in.
		/// </summary>
		/// <param name="docId">The document number to retrieve the XML object for.</param>
		/// <param name="revId">The revision number to retrieve the XML object for.</param>
		/// <returns>The xml document object.</returns>
		internal xmldocument GetXmlDocument( long docId, long revId )
        {
            DataOperation op = this.NewDataOperation();
            return op.Execute<xmldocument>( _xmlDocumentQuery, docId, revId );   
        }
		#endregion

		#region Multiple Checkout

		/// <summary>
		/// Gets the entire list of items checked out from a list of documents
		/// </summary>
		/// <param name="docs">
		/// List of documents to be used as the lookup list.
		/// </param>
		/// <returns>
		/// The entire list of checkout items, in no deterministic order.
		/// </returns>
		internal CheckOutItemPersistentList GetCheckedOutItems(DocumentList docs)
		{
			Guard.VerifyArgumentNotNull( docs, "docs", null );
			long count = docs.Count();
			// An empty list cannot form an IN clause, so an error is logged and null is returned
			// instead of an empty list.
			if (count == 0)
			{
				// Query cannot be run with an empty list.
				ErrorViewerWriter.Write( 0, "Query not run. The document list does not contain any items.", Microsoft.Extensions.Logging.LogLevel.Error );
				return null;
			}
			// Calling ExecuteListAs will hold a sustained connection until the data reader is fully processed.
			var dop = this.NewDataOperation();

			// Duplicate documents collapse to one ID, yet the 512 check below is made against the
			// count before duplicates were removed.
			HashSet<long> docIds = docs.Select( d => d.ID ).ToHashSet();
			// Check to see if we can call this query in one go.
			if (count <= 512)
			{
				return dop.ExecuteListAs<CheckOutItemPersistentList>( _checkedOutItems, new InClauseList( docIds ) );
			}
			
			// The list was too large to call all at once, so we're slicing the lists into chunks and combining them.
			var toReturn = new CheckOutItemPersistentList();
			foreach ( var chunk in docIds.Slice( 512 ) )
			{
				toReturn.AddRange( dop.ExecuteListAs<CheckOutItemPersistentList>( _checkedOutItems, new InClauseList( chunk ) ) );
			}
			
			return toReturn;
		}

		/// <summary>
		/// Gets a Persistant CheckOutItem from the DataSource
		/// </summary>
		/// <param name="docId">Document Id to check the checkout state for</param>
		/// <param name="coItem">Item to be returned to the User/Server</param>
		/// <returns>Boolean telling us if the specified DocumentID has a Check out item in the dbms.</returns>
		internal bool GetPersistentCheckOut( long docID, out CheckOutItemPersistent coItem )
		{
			DataOperation op = this.NewDataOperation();
			coItem = op.ExecuteAs<CheckOutItemPersistent>( _getPersistentCheckoutItemByItemnumQuery, docID );
			return ( coItem != null );
		}



	
		internal CheckOutItemPersistentList GetAllPersistentCheckOuts( bool allUsers )
		{
			DataOperation op = this.NewDataOperation();
			if ( !allUsers )
				return op.ExecuteListAs<CheckOutItemPersistentList>( _getPersistentCheckoutItemsByUsernumQuery, _session.User.ID );
			// The "all users" query has no filter and returns every row in checkouttable.
			return op.ExecuteListAs<CheckOutItemPersistentList>( _getAllPersistentCheckoutItemsQuery );
		}


		internal bool RemovePersistentCheckOut( CheckOutItemPersistent coItem )
		{
			return NewDataOperation().Delete(coItem);
		}

		internal bool InsertNewPersistentCheckOutItem( CheckOutItemPersistent coItem )
		{
			return NewDataOperation().Insert(coItem);
		}
		#endregion

		internal bool IsCompoundDocument( long docID )
		{
			return NewDataOperation().Execute( _doesOriginalfilenameEntryExistQuery, docID ) != null;
		}

        internal bool IsReadOnlyHtml( Rendition rend )
        {	
            // Page 0 of the rendition must exist; if it does not, the null result fails when
            // imagetype is read.
            return NewDataOperation().Execute<itemdatapage>( _readOnlyHtmlQuery, 
				rend.Document.ID, rend.RevisionID, rend.ID, 0 ).imagetype == (long)ImageType.ReadOnlyHTMLForm;
        }

		internal void MarkDocumentsUnindexed( long batchnum )
		{
			WhereClause where = new WhereClause();
            where.Add( (string)itemdata.Columns.BATCHNUM, batchnum, Connector.And );
            where.Add( (string)itemdata.Columns.ITEMTYPEGROUPNUM, 1, Operator.NotEqual );
			itemdata id = new itemdata();
            id.status = Convert.ToInt64( DocumentStatus.Unindexed );
			NewDataOperation().Update( id, where, new string[] { (string)itemdata.Columns.STATUS } );
		}

		internal void UpdateInstitutionForDocTracDocException( long institutionID, long documentID )
		{
			// The institution is given first because the update query sets it before matching on
			// ITEMNUM.
			this.NewDataOperation().Execute( _updateInstitutionForDocTracDocException, institutionID, documentID );
		}
    }
}

/*
 * Loads, saves and deletes scan formats, keeping each format's text contents in a separate
 * scanformatblob whose id is stored in OBBLOBID. Most readers migrate formats that still hold
 * inline contents but no blob: they write the contents to a new blob, update the row, then replace
 * Contents with the text read back from the blob. The scan-from-disk readers return formats as
 * loaded. Batch formats for a workstation exclude formats listed in reguserxscanfmt for queue 0 or
 * no queue, and are flagged IsFavorite from the favorites list fetched with the session. Contents
 * are written and read as UTF-8.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.Caching;
using System.IO;

using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Types;
using Meldanix.Core.Scanning;
using Meldanix.Core.Scanning.Data;

namespace Meldanix.Core.Data
{
    /// <summary>
    /// Provides access to the scan formats and their contents in the database. 
    /// </summary>
    public class ScanFormatDataAccess : DataAccessBase, IScanFormatDataAccess
    {
        #region Private/Protected Fields

        /// <summary>
        /// Joins formats to their reguserxscanfmt link and filters on register number, then scan
        /// queue number, both bound in that order.
        /// </summary>
        private static readonly IQuery _getAdhocScanFormatQuery =
                Select.From<scanformat>().
                    InnerJoin<reguserxscanfmt>().On.Column(scanformat.Columns.FORMATNUM).Equals.Column(reguserxscanfmt.Columns.SCANFORMATNUM).
                Where.
                    Column(reguserxscanfmt.Columns.REGISTERNUM).Equals.Value.
                And.Column(reguserxscanfmt.Columns.SCANQUEUENUM).Equals.Value.
                EndQuery;

        /// <summary>
        /// Returns the distinct format numbers linked to the given scan queue or to no queue at
        /// all. It is not limited to any register. With 0 bound, formats linked under queue 0 or a
        /// null queue are both selected.
        /// </summary>
        private static readonly IQuery _getRegUserXScanFormatsQuery =
                Select.Distinct
                    .Columns(reguserxscanfmt.Columns.SCANFORMATNUM)
                .From<reguserxscanfmt>().
                    Where.Column(reguserxscanfmt.Columns.SCANQUEUENUM).Equals.Value.
                Or.Column(reguserxscanfmt.Columns.SCANQUEUENUM).Is.Null.
                EndQuery;

        /// <summary>
        /// Selects formats of one register whose SFOPTIONS has the IsScanFromDiskFormat flag set.
        /// </summary>
        private static readonly IQuery _getScanFromDiskFormatsQuery =
                Select.From<scanformat>().
                    Where.Column(scanformat.Columns.REGISTERNUM).Equals.Value.
                    And.Column(scanformat.Columns.SFOPTIONS).HasFlagSet.ConstantValue(ScanFormat.ScanFormatOptions.IsScanFromDiskFormat).
                EndQuery;

        /// <summary>
        /// Uses the same flag filter with the register fixed to 0, the number GetGlobalScanFormats
        /// also uses for global formats. No parameters are bound.
        /// </summary>
        private static readonly IQuery _getGlobalScanFromDiskFormatsQuery =
                Select.From<scanformat>().
                    Where.Column(scanformat.Columns.REGISTERNUM).Equals.ConstantValue(0).
                    And.Column(scanformat.Columns.SFOPTIONS).HasFlagSet.ConstantValue(ScanFormat.ScanFormatOptions.IsScanFromDiskFormat).
                EndQuery;

        #endregion

        /// <summary>
        /// The session is kept because setScanFormatFavorites needs it to create the favorites data
        /// access.
        /// </summary>
        internal ScanFormatDataAccess(Session session) : base(session.DataSourceName)
        {
            _session = session;
        }
        /// <summary>
        /// Loads the workstation's formats and then removes those found in the link query. Contents
        /// and favorites are set only after that removal, so dropped formats are neither migrated
        /// to blobs nor looked up as favorites.
        /// </summary>
        public ScanFormatList GetBatchScanFormats(Int64 workstationID)
        {
            WhereClause wc = new WhereClause();
            wc.Add(scanformat.Columns.REGISTERNUM, workstationID);

            ScanFormatList sfl = NewDataOperation().SelectList<ScanFormatList>(wc);

            DataObjectList<reguserxscanfmt> regUserXScanFormats = _getRegUserXScanFormatsQuery.ExecuteList<reguserxscanfmt>(NewDataOperation(), 0); //0 is the value for scanQueueNum
            if (regUserXScanFormats != null)
            {
                foreach (reguserxscanfmt item in regUserXScanFormats)
                {
                    // The link query covers every register, so any format listed there for queue 0
                    // or no queue is dropped from this workstation's list.
                    sfl.Remove(sfl.Find(item.scanformatnum));
                }
            }

            setScanFormatListContents(sfl);
            setScanFormatFavorites(sfl);

            return sfl;
        }

        /// <summary>
        /// Wraps each matching row in a ScanFormat. Contents are not loaded from the blob and no
        /// favorite flags are set, and the list stays empty when no row matches.
        /// </summary>
        public ScanFormatList GetBatchScanFromDiskFormats(Int64 workstationID)
        {
            ScanFormatList scanFromDiskFormats = new ScanFormatList();

            IEnumerable<AggregateDataObject> scanFormats = _getScanFromDiskFormatsQuery.ExecuteList(NewDataOperation(), workstationID);
            scanFormats.SafeForEach(delegate(AggregateDataObject ado)
            {
                scanFromDiskFormats.Add(new ScanFormat(ado.GetDataObject<scanformat>()));
            });

            return scanFromDiskFormats;
        }

        /// <summary>
        /// Register 0 marks global formats. Unlike the batch list, these are not filtered by
        /// reguserxscanfmt and get no favorite flags.
        /// </summary>
        public ScanFormatList GetGlobalScanFormats()
        {
            WhereClause wc = new WhereClause();
            wc.Add(scanformat.Columns.REGISTERNUM, 0); //global formats

            ScanFormatList sfl = NewDataOperation().SelectList<ScanFormatList>(wc);

            setScanFormatListContents(sfl);

            return sfl;
        }

        public ScanFormatList GetGlobalScanFromDiskFormats()
        {
            ScanFormatList globalScanFromDiskFormats = new ScanFormatList();

            IEnumerable<AggregateDataObject> scanFormats = _getGlobalScanFromDiskFormatsQuery.ExecuteList(NewDataOperation());
            scanFormats.SafeForEach(delegate(AggregateDataObject ado)
            {
                globalScanFromDiskFormats.Add(new ScanFormat(ado.GetDataObject<scanformat>()));
            });
            

            return globalScanFromDiskFormats;
        }

        /// <summary>
        /// Takes the format linked to this workstation with scan queue 0, and returns null when no
        /// such link exists. A format with inline contents and OBBLOBID &lt;= 0 first gets a blob
        /// and an updated row, then Contents is reloaded from the blob.
        /// </summary>
        public ScanFormat GetAdhocScanFormat(Int64 workstationID)
        {
            AggregateDataObject ado = _getAdhocScanFormatQuery.Execute(NewDataOperation(), workstationID, 0); //0 is the value for scanQueueNum
            if (ado != null)
            {
                ScanFormat sf = new ScanFormat(ado.GetDataObject<scanformat>());

                if (sf.OBBLOBID <= 0 && !String.IsNullOrEmpty(sf.Contents))
                {
                    sf.OBBLOBID = insertContentBLOB(sf.Contents);
                    NewDataOperation().Update(sf);
                }

                sf.Contents = getContentBLOB(sf.OBBLOBID);
                return sf;

            }
            return null;
        }

        /// <summary>
        /// IDs of zero or less yield null without a query, as does an ID with no matching row.
        /// </summary>
        public ScanFormat GetScanFormatByID(Int64 scanFormatID)
        {
            ScanFormat sf = null;
            if (scanFormatID > 0)
            {
                WhereClause wc = new WhereClause();
                wc.Add(scanformat.Columns.FORMATNUM, scanFormatID);

                sf = NewDataOperation().Select<ScanFormat>(wc);

                if (sf != null)
                {
                    if (sf.OBBLOBID <= 0 && !String.IsNullOrEmpty(sf.Contents))
                    {
                        sf.OBBLOBID = insertContentBLOB(sf.Contents);
                        NewDataOperation().Update(sf);
                    }

                    sf.Contents = getContentBLOB(sf.OBBLOBID);
                }
            }
            return sf;
        }

        /// <summary>
        /// Several formats can share a name, hence a list. Each one gets the blob migration and
        /// contents load, but no favorite flags.
        /// </summary>
        public ScanFormatList GetScanFormatsByName(String scanFormatName)
        {
            WhereClause wc = new WhereClause();
            wc.Add(scanformat.Columns.FORMATNAME, scanFormatName);
            
            ScanFormatList sfl = NewDataOperation().SelectList<ScanFormatList>(wc);

            setScanFormatListContents(sfl);

            return sfl;
        }

        /// <summary>
        /// For an existing format (matched by ID), a missing blob is created only for non-empty
        /// contents, while an existing blob is overwritten, with null contents written as an empty
        /// string. The row is then updated, returning false if no row changed. For a new format,
        /// the blob is created before the insert so the inserted row already carries its OBBLOBID.
        /// Example: saving an existing format with OBBLOBID 12 and null Contents rewrites blob 12
        /// as empty text.
        /// </summary>
        public Boolean SaveScanFormat(ScanFormat scanFormat)
        {
            WhereClause wc = new WhereClause();
            wc.Add(scanformat.Columns.FORMATNUM, scanFormat.ID);
            if (NewDataOperation().SelectCount<ScanFormat>(wc) > 0)
            {
                if (scanFormat.OBBLOBID <= 0)
                {
                    if (!String.IsNullOrEmpty(scanFormat.Contents))
                    {
                        scanFormat.OBBLOBID = insertContentBLOB(scanFormat.Contents);    
                    }
                }
                else
                {
                    updateContentBLOB(scanFormat.OBBLOBID, scanFormat.Contents ?? String.Empty);
                }
                
                if (NewDataOperation().Update(scanFormat) <= 0)
                {
                    return false;
                }
                return true;
            }
            else
            {
                if (!String.IsNullOrEmpty(scanFormat.Contents))
                {
                    scanFormat.OBBLOBID = insertContentBLOB(scanFormat.Contents);
                }
                return NewDataOperation().Insert(scanFormat);
            }
        }

        /// <summary>
        /// The blob is deleted before the row, using the OBBLOBID on the passed object rather than
        /// one re-read from the database.
        /// </summary>
        public Boolean RemoveScanFormat(ScanFormat scanFormat)
        {
            WhereClause wc = new WhereClause();
            wc.Add(scanformat.Columns.FORMATNUM, scanFormat.ID);
            deleteContentBLOB(scanFormat.OBBLOBID);
            return NewDataOperation().Delete<ScanFormat>(wc);
        }

        /// <summary>
        /// Deletes every link row for the format and returns true regardless of how many rows were
        /// removed.
        /// </summary>
        public Boolean RemoveRegUserXScanFormatByScanFormatID(Int64 scanFormatID)
        {
            WhereClause wc = new WhereClause();
            wc.Add(reguserxscanfmt.Columns.SCANFORMATNUM, scanFormatID);
            NewDataOperation().Delete<reguserxscanfmt>(wc);
            return true;
        }
        
        /// <summary>
        /// Deletes the link rows matching both workstation and queue, and returns true regardless
        /// of the delete's outcome.
        /// </summary>
        public Boolean RemoveRegUserXScanFormatByWorkstationIDAndScanQueueID(Int64 workstationID, Int64 scanQueueID)
        {
            WhereClause wc = new WhereClause();
            wc.Add(reguserxscanfmt.Columns.REGISTERNUM, workstationID);
            wc.Add(reguserxscanfmt.Columns.SCANQUEUENUM, scanQueueID);
            NewDataOperation().Delete<reguserxscanfmt>(wc);
            return true;
        }

        #region Private/Protected functions

        /// <summary>
        /// Applies the shared migration step to each format in the list. Example: a format with
        /// OBBLOBID 0 and Contents "abc" ends up with a new blob id saved on its row, and Contents
        /// read back as "abc".
        /// </summary>
        private void setScanFormatListContents(ScanFormatList sfl)
        {
            foreach (ScanFormat sf in sfl)
            {
                if (sf.OBBLOBID <= 0 && !String.IsNullOrEmpty(sf.Contents))
                {
                    sf.OBBLOBID = insertContentBLOB(sf.Contents);
                    NewDataOperation().Update(sf);
                }
                sf.Contents = getContentBLOB(sf.OBBLOBID);
            }
        }

        /// <summary>
        /// Fetches the favorites once per call through the favorites registry with this object's
        /// session. Each format is marked when its ID equals some favorite's ScanFormatID.
        /// </summary>
        private void setScanFormatFavorites(ScanFormatList scanFormatList)
        {
            ScanFormatFavoriteList scanFormatFavList = Scanning.Data.ScanFormatFavoriteDataAccessRegistry.Instance.GetService().Create(_session).GetUserScanFormatFavs();

            foreach(ScanFormat scanFormat in scanFormatList)
            {
                scanFormat.IsFavorite = scanFormatFavList.Any(f => f.ScanFormatID == scanFormat.ID);
            }
        }

        /// <summary>
        /// Encodes the text as UTF-8, stores it as a new scanformatblob and returns the id that
        /// InsertBlob gives back.
        /// </summary>
        private Int64 insertContentBLOB(String contents)
        {
            Int64 obID = -1;

            using (MemoryStream ms = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(contents)))
            {
                obID = BlobAccess<scanformatblob>.InsertBlob(this.DataSourceName, ms);
            }
            return obID;
        }

        /// <summary>
        /// Replaces the blob's bytes with the UTF-8 encoding of contents. SaveScanFormat passes
        /// String.Empty instead of null because GetBytes throws on null.
        /// </summary>
        private void updateContentBLOB(Int64 obID, String contents)
        {
            using (MemoryStream ms = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(contents)))
            {
                BlobAccess<scanformatblob>.UpdateBlob(this.DataSourceName, ms, obID);
            }

        }

        private void deleteContentBLOB(Int64 obID)
        {
            BlobAccess<scanformatblob>.DeleteBlob(this.DataSourceName, obID);
        }

        /// <summary>
        /// Reads the whole blob and decodes it as UTF-8, the same encoding the writers use.
        /// </summary>
        private String getContentBLOB(Int64 obID)
        {
            String contents = String.Empty;

            using (Stream blobStream = BlobAccess<scanformatblob>.ReadBlob(this.DataSourceName, obID))
            {
                contents = new System.IO.StreamReader(blobStream, Encoding.UTF8).ReadToEnd();
            }

            return contents;
        }

        #endregion

        /// <summary>
        /// Needed by setScanFormatFavorites to create the favorites data access.
        /// </summary>
        private Session _session;
    }
}

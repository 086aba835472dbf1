/*
 * Loads scan formats for a workstation, globally, by id or by name, and saves and removes them,
 * keeping each format's text contents in a separate blob store rather than in its row. Reads that
 * return contents first move any inline contents of a row with no blob id into a new blob and
 * write that id back to the row, then replace Contents with the text read from the blob. Batch
 * lists also drop every format whose number appears in the link rows from the context, and get
 * their favourite flag from the favourites access passed in. Saves choose update or insert by
 * counting matching rows.
 */
using Meldanix.Core.Data;
using Meldanix.Core.Infrastructure;
using Meldanix.Core.Scanning;
using Meldanix.Core.Scanning.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Diagnostics;
using FenteLor;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Meldanix.Data.Legacy.Extensions;


namespace Meldanix.Core.DataAccessAdapter
{
	public class ScanFormatDataAccessAdapter : IScanFormatDataAccess
	{
		private Session _session;
		private string _dataSourceName;
		private IScanFormatContext _context;
		/// <summary>
		/// Blob store holding format contents as UTF-8 bytes, addressed by the OBBLOBID kept on
		/// each format.
		/// </summary>
		private IBlobDataAccess<scanformatblob> _blobDataAccess;
		/// <summary>
		/// Source of the current favourites, read once per call by setScanFormatFavorites.
		/// </summary>
		private IScanFormatFavoriteDataAccess _scanFormatFavoriteCache;

		public ScanFormatDataAccessAdapter(Session session,
			IScanFormatContext context,
			IBlobDataAccess<scanformatblob> blobDataAccess,
			IScanFormatFavoriteDataAccess scanFormatFavoriteCache)
		{
			_dataSourceName = session.DataSourceName;
			_session = session;
			_context = context;
			_blobDataAccess = blobDataAccess;
			_scanFormatFavoriteCache = scanFormatFavoriteCache;
		}
		
		public ScanFormatList GetBatchScanFormats(long workStationID)
		{
			var retval = _context.GetBatchScanFormatsList(workStationID).ConvertTo<scanformat, ScanFormatList>(_dataSourceName, _session);
			// Link rows fetched with argument 0; each one's scanformatnum is looked up in the
			// batch list and that entry removed, so linked formats are left out of the result.
			var regUserXScanFormats = _context.GetRegUserXScanFormats(0);

			if (regUserXScanFormats.Count() > 0)
			{
				foreach (var rx in regUserXScanFormats)
				{
					retval.Remove(retval.Find(rx.scanformatnum));
				}
			}

			// Contents are resolved first; favourites are then marked on the already filtered
			// list.
			setScanFormatListContents(retval);
			setScanFormatFavorites(retval);
			return retval;
		}

		public ScanFormatList GetBatchScanFromDiskFormats(long workStationID)
		{
			ScanFormatList scanFromDiskFormats = new();

            // Passes the scan-from-disk option flag cast to long; these formats are built straight
            // from the rows, so their Contents is not swapped for blob text and no favourite flag
            // is set.
            _context.GetBatchScanFromDiskFormats(workStationID, (long)ScanFormat.ScanFormatOptions.IsScanFromDiskFormat).SafeForEach(ado =>
            {
                scanFromDiskFormats.Add(new ScanFormat(ado.GetDataObject<scanformat>()));
            });

			return scanFromDiskFormats;
		}

		public ScanFormatList GetGlobalScanFormats()
		{
			var retval = _context.GetGlobalScanFormats().ConvertTo<scanformat, ScanFormatList>(_dataSourceName, _session);
			// Global formats get blob contents but, unlike GetBatchScanFormats, no favourite flag.
			setScanFormatListContents(retval);
			return retval;
		}

		public ScanFormatList GetGlobalScanFromDiskFormats()
		{
			ScanFormatList globalScanFromDiskFormats = new();

            _context.GetGlobalScanFromDiskFormats((long)ScanFormat.ScanFormatOptions.IsScanFromDiskFormat).SafeForEach(ado =>
            {
                globalScanFromDiskFormats.Add(new ScanFormat(ado.GetDataObject<scanformat>()));
            });

			return globalScanFromDiskFormats;
		}

		public ScanFormat GetAdhocScanFormat(long workStationID)
		{
			var scanFormatQuery = _context.GetAdhocScanFormat(workStationID);

			if (scanFormatQuery is not null)
			{
				var adhoc = new ScanFormat(scanFormatQuery);
				// Same move as setScanFormatListContents: a format with a blob id of zero or below
				// but with inline contents gets a new blob, and its row is updated before the
				// contents are read back.
				if (adhoc.OBBLOBID <= 0 && !string.IsNullOrEmpty(adhoc.Contents))
				{
					adhoc.OBBLOBID = insertContentBLOB(adhoc.Contents);
					_context.UpdateScanFormatListContents(adhoc.As<ScanFormat, scanformat>());
				}

				adhoc.Contents = getContentBLOB(adhoc.OBBLOBID);
				return adhoc;
			}
			else
			{
				return null;
			}
		}

		public ScanFormat GetScanFormatByID(long scanFormatID)
        {
			ScanFormat retval = null;

			// Ids of zero or below return null without querying.
			if(scanFormatID > 0)
            {
				// The ?. keeps a missing row as null instead of converting it.
				retval = _context.GetScanFormatByID(scanFormatID)?.ConvertTo<scanformat, ScanFormat>(_dataSourceName, _session);

				if (retval is not null)
                {
					if (retval.OBBLOBID <= 0 && !string.IsNullOrEmpty(retval.Contents))
					{
						retval.OBBLOBID = insertContentBLOB(retval.Contents);
						_context.UpdateScanFormatListContents(retval.As<ScanFormat, scanformat>());
					}

					retval.Contents = getContentBLOB(retval.OBBLOBID);
                }

            }

			return retval;
        }

		public ScanFormatList GetScanFormatsByName(string scanFormatName)
		{
			var retval = _context.GetScanFormatsByName(scanFormatName).ConvertTo<scanformat, ScanFormatList>(_dataSourceName, _session);
			setScanFormatListContents(retval);
			return retval;
		}

		public bool SaveScanFormat(ScanFormat scanFormat)
		{
			// A count above zero means the format already exists and is updated; otherwise a new
			// row is inserted.
			if(_context.ScanFormatCount(scanFormat.As<ScanFormat, scanformat>()) > 0)
            {
				// An existing format without a blob gets one only if it has contents; one with a
				// blob has that blob overwritten with the current contents.
				if (scanFormat.OBBLOBID <= 0)
				{
					if (!string.IsNullOrEmpty(scanFormat.Contents))
					{
						scanFormat.OBBLOBID = insertContentBLOB(scanFormat.Contents);
					}
				}
				else
				{
					updateContentBLOB(scanFormat.OBBLOBID, scanFormat.Contents);
				}

				// The row is written after the blob so it carries the new OBBLOBID; success means
				// at least one row was updated.
				return _context.UpdateScanFormatListContents(scanFormat.As<ScanFormat, scanformat>()) > 0;
			}
			else
            {
				if (!string.IsNullOrEmpty(scanFormat.Contents))
				{
					scanFormat.OBBLOBID = insertContentBLOB(scanFormat.Contents);
				}

				return _context.InsertScanFormatContent(scanFormat.As<ScanFormat, scanformat>());
			}
		}

		public bool RemoveScanFormat(ScanFormat scanFormat)
		{
			// The blob is deleted before the row; the result reflects only the row removal count.
			deleteContentBLOB(scanFormat.OBBLOBID);

			return _context.RemoveScanFormat(scanFormat.ID) > 0;
		}

		public bool RemoveRegUserXScanFormatByScanFormatID(long scanFormatID)
		{
			// The context's result is discarded, so true comes back whenever the call does not
			// throw.
			_context.RemoveRegUserXScanFormatByScanFormatID(scanFormatID);
			return true;
		}

		public bool RemoveRegUserXScanFormatByWorkstationIDAndScanQueueID(long workStationID, long scanQueueID)
		{
			_context.RemoveRegUserXScanFormatByWorkstationIDAndScanQueueID(workStationID, scanQueueID);
			return true;
		}

		private void setScanFormatListContents(ScanFormatList sfl)
		{
			foreach(ScanFormat sf in sfl)
			{
				// Example: a row with OBBLOBID 0 and Contents "abc" gets a blob holding "abc", its
				// row is updated with the new id, then Contents is re-read from that blob.
				if(sf.OBBLOBID <= 0 && !string.IsNullOrEmpty(sf.Contents))
				{
					sf.OBBLOBID = insertContentBLOB(sf.Contents);
					_context.UpdateScanFormatListContents(sf.As<ScanFormat, scanformat>()); 
				}

				sf.Contents = getContentBLOB(sf.OBBLOBID);
			}
		}

		private void setScanFormatFavorites(ScanFormatList scanFormatList)
		{
			// Favourites are fetched once; each format is flagged when any favourite's
			// ScanFormatID equals its ID.
			ScanFormatFavoriteList favs = _scanFormatFavoriteCache.GetUserScanFormatFavs();

			foreach (ScanFormat scanFormat in scanFormatList)
			{
				scanFormat.IsFavorite = favs.Any(f => f.ScanFormatID == scanFormat.ID);
			}
		}

		private void updateContentBLOB(long obID, string contents)
		{
			// Encoding as UTF-8 matches the UTF-8 read in getContentBLOB, so saved text reads back
			// unchanged.
			using (MemoryStream ms = new MemoryStream(UTF8Encoding.UTF8.GetBytes(contents)))
			{
				_blobDataAccess.UpdateBlob(ms, obID);
			}
		}

		private void deleteContentBLOB(long obID)
		{
			_blobDataAccess.DeleteBlob(obID);
		}

		private long insertContentBLOB(string contents)
		{
			var retval = -1L;

			using (MemoryStream ms = new MemoryStream(UTF8Encoding.UTF8.GetBytes(contents)))
			{
				// Returns the id the blob store assigns, which callers store as the format's
				// OBBLOBID.
				retval = _blobDataAccess.InsertBlob(ms);
			}

			return retval;
		}

		private string getContentBLOB(long obID)
		{
			string retval = string.Empty;

			using (var contentStream = _blobDataAccess.ReadBlob(obID))
			{
				// Reads the whole blob as UTF-8 text; the using block disposes the blob stream.
				retval = new StreamReader(contentStream, UTF8Encoding.UTF8).ReadToEnd();
			}

			return retval;
		}

	}
}

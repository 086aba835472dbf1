using System;
using System.Collections.Generic;

using Meldanix.Common.Core.FullText;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.FullText.Models
{
	/// <summary>
	/// A full-text index (a catalog row) with the document type it indexes and the file types it
	/// leaves out.
	/// </summary>
	public class Index : DataObjectContainer<hscatalog>, ICoreObjectIndexedById
	{
		private readonly object _syncObject = new object();
		private List<long> _excludedFileTypeIDs = new List<long>();

		public Index() { }

		/// <summary>
		/// A new index for the data source.
		/// </summary>
		public Index(string dataSourceName)
		{
			DataSourceName = dataSourceName;
		}

		/// <summary>
		/// The data source the index was made for, when it was made in code.
		/// </summary>
		public string DataSourceName { get; }

		public long ID
		{
			get { return dataObject.hscatalognum; }
			set { dataObject.hscatalognum = value; }
		}

		public string CatalogName
		{
			get { return dataObject.hscatalogname; }
			set { dataObject.hscatalogname = value; }
		}

		public string DisplayName
		{
			get { return dataObject.friendlyname; }
			set { dataObject.friendlyname = value; }
		}

		public string Description
		{
			get { return dataObject.description; }
			set { dataObject.description = value; }
		}

		/// <summary>
		/// The folder of the index files.
		/// </summary>
		public string Location
		{
			get { return dataObject.catalogpath; }
			set { dataObject.catalogpath = value; }
		}

		public long FtServerID
		{
			get { return dataObject.ftserverid; }
			set { dataObject.ftserverid = value; }
		}

		public HandlerType HandlerType
		{
			get { return (HandlerType)dataObject.handlertype; }
			set { dataObject.handlertype = (long)value; }
		}

		public ProviderType Provider
		{
			get { return (ProviderType)dataObject.dataproviders; }
			set { dataObject.dataproviders = (long)value; }
		}

		public CatalogFlags Flags
		{
			get { return (CatalogFlags)dataObject.flags; }
			set { dataObject.flags = (long)value; }
		}

		public bool IsActive
		{
			get { return (dataObject.flags & (long)IndexFlags.Active) == (long)IndexFlags.Active; }
			set { setFlag(IndexFlags.Active, value); }
		}

		/// <summary>
		/// Whether the index is due a compression run; kept in the flags, so UpdateIndex stores it.
		/// </summary>
		public bool RunCompression
		{
			get { return (dataObject.flags & (long)IndexFlags.RunCompression) == (long)IndexFlags.RunCompression; }
			set { setFlag(IndexFlags.RunCompression, value); }
		}

		/// <summary>
		/// "{provider}-{document type}", the folder under Location that holds the index.
		/// </summary>
		public string InternalName { get; set; }

		/// <summary>
		/// The document type the index holds (from the catalog's object type row).
		/// </summary>
		public long DocumentTypeID { get; set; }

		/// <summary>
		/// The options of the catalog's object type row.
		/// </summary>
		public IndexedTypeOptions IndexTypeOption { get; set; }

		/// <summary>
		/// Whether the index leaves out the file types in <see cref="ExcludedFileTypeIDs"/>: bit 1 of
		/// the object type options, the bit the data access reads the exclusions by.
		/// </summary>
		public bool ExcludingFileTypes
		{
			get { return ((long)IndexTypeOption & 1L) == 1L; }
		}

		public List<long> ExcludedFileTypeIDs
		{
			get { return _excludedFileTypeIDs; }
			set { _excludedFileTypeIDs = value ?? new List<long>(); }
		}

		/// <summary>
		/// Whether documents of the index are indexed page by page.
		/// </summary>
		public bool IsPaginated { get; set; }

		/// <summary>
		/// When the engine last committed work into the index (UTC).
		/// </summary>
		public DateTime LastCommit { get; set; }

		/// <summary>
		/// Held while the index is worked on or its rows are written.
		/// </summary>
		public object SyncObject
		{
			get { return _syncObject; }
		}

		private void setFlag(IndexFlags flag, bool value)
		{
			if (value)
			{
				dataObject.flags |= (long)flag;
			}
			else
			{
				dataObject.flags &= ~(long)flag;
			}
		}
	}
}

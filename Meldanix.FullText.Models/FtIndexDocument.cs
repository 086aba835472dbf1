namespace Meldanix.FullText.Models
{
	using System;

	using Data.Legacy;

	using Meldanix.Common.Core.FullText;
	using Meldanix.Core;
	using FenteLor;

	/// <summary>
	/// The object containing the ftcatalogdoc meta data.
	/// </summary>
	public class FtIndexDocument : DataObjectContainer<hscatalogdocs>
	{
		/// <summary>
		/// The object ID of the catalog doc entry.
		/// </summary>
		public long ID
		{
			// Maps onto the catalog record's columns, so setting the property writes straight to
			// the backing data object.
			get { return this.dataObject.itemnum; }
			set { this.dataObject.itemnum = value; }
		}

		/// <summary>
		/// The date the indexed object was indexed (or rendered into a stream).
		/// </summary>
		public DateTime DateStored { get; set; }

		/// <summary>
		/// The date stored with the document.
		/// </summary>
		public DateTime DocumentDate { get; set; }

		/// <summary>
		/// The date the catalog entry was last updated.
		/// </summary>
		public DateTime LastUpdated
		{
			get { return this.dataObject.lastupdate; }
			set { this.dataObject.lastupdate = value; }
		}

		/// <summary>
		/// The rendition of the item.
		/// </summary>
		public Rendition Rendition { get; set; }

		/// <summary>
		/// The catalog doc ID.
		/// </summary>
		public long CatalogID
		{
			get { return this.dataObject.hscatalognum; }
			set { this.dataObject.hscatalognum = value; }
		}

		/// <summary>
		/// The FT Object ID of the catalog doc entry.
		/// </summary>
		public long FtObjectID
		{
			get { return this.dataObject.ftobjectid; }
			set { this.dataObject.ftobjectid = value; }
		}

		/// <summary>
		/// The revision ID.
		/// </summary>
		public long RevisionID
		{
			get { return this.dataObject.docrevnum; }
			set { this.dataObject.docrevnum = value; }
		}

		/// <summary>
		/// The Rendition ID.
		/// </summary>
		public long RenditionID
		{
			get { return this.dataObject.filetypenum; }
			set { this.dataObject.filetypenum = value; }
		}

		/// <summary>
		/// The status of the index item.
		/// </summary>
		public Status Status
		{
			// Stored as a long; values outside the Status enum cast through unchanged.
			get { return (Status)this.dataObject.status; }
			set { this.dataObject.status = (long)value; }
		}
	}
}

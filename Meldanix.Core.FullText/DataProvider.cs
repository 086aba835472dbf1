using System;
using System.IO;
using System.Data.Common;
using Meldanix.Common.Core.FullText;
using Meldanix.Common.Core;
using Meldanix.Logging;

namespace Meldanix.Core.FullText
{
	/// <summary>
	/// Summary description for FullTextData.
	/// </summary>
	public abstract class FullTextData
	{
		#region Public Members
		/// <summary>
		/// Gets and sets the <see cref="Meldanix.Common.Core.FullText.ContentType"/> for the file.
		/// </summary>
		public Meldanix.Common.Core.FullText.ContentType ContentType
		{
			get { return _contentType; }
			set { _contentType = value; }
		}

		/// <summary>
		/// Gets and sets the source name of the file.
		/// </summary>
		public string SourceName
		{
			get { return _sourceName; }
			set	{ _sourceName = value;	}
		}

		/// <summary>
		/// Gets and sets the Date and Time that the object was created.
		/// </summary>
		public DateTime DateCreated
		{
			get { return _dateCreated; }
			set	{ _dateCreated = value;	}
		}

		/// <summary>
		/// Gets and sets the Date and Time that the object was last modified.
		/// </summary>
		public DateTime DateLastModified
		{
			get { return _dateLastModified; }
			set	{ _dateLastModified = value;	}
		}
		
		/// <summary>
		/// Indicates whether or not a pending item should remain pending
		/// </summary>
		public bool Delete
		{
			// Read by the Engine and passed to FtCatalog.RegisterItem. True removes an existing
			// registration, or skips creating one when none exists. False inserts or refreshes the
			// registration.
			get{ return _delete; }
			set{ _delete=value; }
		}
		#endregion

		#region Implementation
		/// <summary>
		/// Source is responsible for instantiating and returning the appropriate stream, to be managed by the caller.
		/// </summary>
		/// <param name="format">The format that the source should return.</param>
		/// <returns>A newly instantiated Stream.</returns>
		public abstract Stream GetStream(Meldanix.Common.Core.FullText.ContentType format);
			#endregion
	
		#region Data Members
		private Meldanix.Common.Core.FullText.ContentType _contentType;
		/// <summary>
		/// Holds a "tag:id" pair. Factory.GetAccessURLFromProvider splits on ':' and gives up
		/// unless there are exactly two parts.
		/// </summary>
		private string _sourceName; // tag:id
		private DateTime _dateCreated;
		private DateTime _dateLastModified;
		private bool _delete;
		#endregion
	}

	/// <summary>
	/// Abstract Base class for text data providers.
	/// Source is the data being indexed, i.e. the Database or the IDM Repository.
	/// </summary>
	public abstract class FullTextDataProvider
	{
		/// <summary>
		/// Gets the text data for the specified pending data instance.
		/// If a runtime error occurs, null should be returned.
		/// </summary>
		/// <param name="item">An object that represents the object to be indexed.</param>
		/// <returns>A FullTextData object,  representing the data to indexed or null if no valid data could be obtained.</returns>
		public abstract FullTextData GetData(FtPendingItem item);
		
		/// <summary>
		/// This method builds a source Url for the document.  It allows an implementing Provider to generate documentName tags which other
		/// providers will be able to interpret in order to create uniquely addressable word documents.  In this way, the FTE can eliminate
		/// any dependence on other object models.
		/// </summary>
		/// <param name="session"></param>
		/// <param name="docName"> the tag:id combination</param>
		/// <returns></returns>
		public virtual string GenerateSourceUrl(Session session, string docName)
		{
			// Providers that cannot build an addressable URL fall back to this placeholder.
			return "about:blank";
		}

		/// <summary>
		/// Indiciates whether or not the session property must be set for proper data retrieval.
		/// </summary>
		public virtual bool RequiresSession
		{
			// The Engine acquires a pooled session only when this is true. It does so once per
			// provider type per run, when the provider is first created, and releases it when the
			// run ends.
			get{ return false; }
		}

		/// <summary>
		/// Gets or sets the session for proper data retrieval.
		/// </summary>
		public Session Session
		{
			get{ return _session; }
			// Internal so that only this assembly (the Engine) assigns the pooled session it later
			// releases.
			internal set{ _session = value; }
		}

			/// <summary>
			/// The session to be used by the class to retrieve the data.
			/// </summary>
		private Meldanix.Core.Session _session;
	}

}

using System;

using Meldanix.Keywords;

namespace Meldanix.Core.Compatibility
{
	/// <summary>
	/// Additional properties for providing element values.
	/// </summary>
	public class ElementProviderProperties
	{
		/// <summary>
		/// Provides an object for providers
		/// </summary>
		public object Object { 
			// When set, the long-ID overloads of ElementProvider.GetElements hand this object to
			// the provider instead of the context ID.
			get { return _object; }
			set { _object = value; }
		}
		/// <summary>
		/// Include HTML to be loaded into the results
		/// </summary>
		public bool IncludeHTML {
			get { return _includeHTML; }
			set { _includeHTML = value; }
		}
		/// <summary>
		/// Should every column be included, or only the ones with DisplayColumn turned on
		/// </summary>
		public bool IncludeAllFilters { 
			get { return _includeAllFilters; }
			set { _includeAllFilters = value; }
		}
		/// <summary>
		/// Should the queue count status be included
		/// </summary>
		public bool GetQueueCount { 
			get { return _getQueueCount; }
			set { _getQueueCount = value; }
		}
		/// <summary>
		/// Should the queue access permissions for the user be included
		/// </summary>
		public bool GetUserQueuePermissions { 
			get { return _getUserQueuePermissions; }
			set { _getUserQueuePermissions = value; }
		}
		/// <summary>
		/// Document type for context
		/// </summary>
		public DocumentType DocumentType { 
			get { return _docType; }
			set { _docType = value; }
		}
		/// <summary>
		/// Should we transform or just send the xml file untransformed
		/// </summary>
		public bool Transform { 
			get { return _transform; }
			set { _transform = value; }
		}
		/// <summary>
		/// The 2010+ PageRangeSet
		/// </summary>
		public PageRangeSet KeysetIDs { 
			get { return _keysetIDs; }
			set { _keysetIDs = value; }
		}
		/// <summary>
		/// Determine whether or not to include Workflow Standard Queries
		/// </summary>
		public bool IncludeWorkflowStandardQueries {
			get { return _includeWorkflowStandardQueries; }
			set { _includeWorkflowStandardQueries = value; }
		}
		/// <summary>
		/// The folder ID
		/// </summary>
		public long? FolderID {
			get { return _folderID; }
			set { _folderID = value; }
		}
		/// <summary>
		/// Honor the rendition privilege
		/// </summary>
		public bool HonorRenditionPrivilege {
			get { return _honorRenditionPrivilege; }
			set { _honorRenditionPrivilege = value; }
		}
		/// <summary>
		/// The actual width of the page in the viewer in pixels
		/// </summary>
		public long PageWidthInViewer {
			get { return _pageWidthInViewer; }
			set { _pageWidthInViewer = value; }
		}
		/// <summary>
		/// The actual height of the page in the viewer in pixels
		/// </summary>
		public long PageHeightInViewer {
			get { return _pageHeightInViewer; }
			set { _pageHeightInViewer = value; }
		}
		/// <summary>
		/// The PageID
		/// </summary>
		public long PageID {
			get { return _pageID; }
			set { _pageID = value; }
		}
		/// <summary>
		/// The whether or not we should load annotation data
		/// </summary>
		public bool Overlay {
			get { return _overlay; }
			set { _overlay = value; }
		}
		/// <summary>
		/// The File Type ID
		/// </summary>
		public long? FileTypeID {
			get { return _fileTypeID; }
			set { _fileTypeID = value; }
		}
		/// <summary>
		/// The Revision ID
		/// </summary>
		public long? RevisionID {
			get { return _revisionID; }
			set { _revisionID = value; }
		}
		/// <summary>
		/// Should the keyword value be localized
		/// </summary>
		public bool LocalizeKeywordValue {
			get { return _localizeKeywordValue; }
			set { _localizeKeywordValue = value; }
		}

		/// <summary>
		/// Create an instance
		/// </summary>
		public ElementProviderProperties(ForceSecurityMask blockMasked = ForceSecurityMask.Default)
		{
			// The default leaves masked keyword handling disabled unless a caller asks for another
			// option.
			_blockMasked = blockMasked;
		}

		/// <summary>
		/// Action to take in the face of a security mask change
		/// </summary>
		public ForceSecurityMask BlockMasked {
			get { return _blockMasked; }
			set { _blockMasked = value; }
		}

		/// <summary>
		/// Nullable IDs stay null until set, so an unset folder, file type or revision can be told
		/// apart from an ID of zero.
		/// </summary>
		private long? _folderID;
		private bool _honorRenditionPrivilege;
		private bool _includeWorkflowStandardQueries;
		private PageRangeSet _keysetIDs;
		private bool _transform;
		private DocumentType _docType;
		/// <summary>
		/// Viewer sizes and the page ID default to zero when never set.
		/// </summary>
		private long _pageWidthInViewer;
		private long _pageHeightInViewer;
		private long _pageID;
		private bool _overlay;
		private long? _fileTypeID;
		private long? _revisionID;
		private bool _localizeKeywordValue;
		private bool _includeHTML;
		private bool _includeAllFilters;
		private bool _getUserQueuePermissions;
		private bool _getQueueCount;
		private ForceSecurityMask _blockMasked;
		/// <summary>
		/// Holds the context object that replaces the context ID; see the Object property.
		/// </summary>
		private object _object;
	}
}

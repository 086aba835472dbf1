/*
 * Collects a folder ID, an optional note type and a secure flag; Execute then picks the matching
 * FolderNoteDataAccess lookup.
 */
using System;
using Meldanix.Data.Legacy;
using Meldanix.Core.Data;

namespace Meldanix.Core
{
	internal class FolderNoteQuery : ICoreSessionState, ISessionState
	{
		private Session _session;
		private long _folderID;
		private long _folderNoteTypeID;
		/// <summary>
		/// Queries are secure by default, and callers must opt out.
		/// </summary>
		private bool _secure = true;

		public FolderNoteQuery(Session session)
		{
			_folderID = 0;
			_folderNoteTypeID = 0;
			_session = session;
		}

		public FolderNoteResults Execute()
		{
			// A folder ID of 0 means none was set, so the query refuses to run.
			if (_folderID == 0)
			{
				throw new InvalidOperationException("No folder has been specified for the folder note query.");
			}

			bool secure = _secure;
			// Service accounts always run unsecured, whatever Secure was set to.
			if (_session.User.Settings.ServiceAccount)
			{
				secure = false;
			}

			FolderNoteDataAccess dataAccess = new FolderNoteDataAccess(_session);
			// Type ID 0 means no type filter, so notes of every type in the folder are returned.
			if (_folderNoteTypeID == 0)
			{
				return dataAccess.GetNoteResults(_folderID, secure);
			}

			return dataAccess.GetNoteResultsForNoteType(_folderID, _folderNoteTypeID, secure);
		}

		#region Query Members

		public bool Secure
		{
			get { return _secure; }
			set { _secure = value; }
		}

		public long FolderID
		{
			get { return _folderID; }
			set { _folderID = value; }
		}

		public long FolderNoteTypeID
		{
			get { return _folderNoteTypeID; }
			set { _folderNoteTypeID = value; }
		}

		#endregion

		#region ISessionState Members

		public object SessionObject
		{
			get { return _session; }
			set { _session = value as Session; }
		}

		#endregion

		#region ICoreSessionState Members

		public Session Session
		{
			get { return _session; }
			set { _session = value; }
		}

		#endregion
	}
}

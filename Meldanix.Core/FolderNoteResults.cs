/*
 * Result set of folder notes that can leave out notes whose type the session's user may not see.
 */
using System;
using Meldanix.Data.Legacy;

namespace Meldanix.Core
{
	internal class FolderNoteResults : DataObjectResults<FolderNote>, ICoreSessionState, ISessionState
	{
		private Session _session;
		private bool _secure = true;

		[Obsolete("Do not use.")]
		public FolderNoteResults()
		{
		}

		/// <summary>
		/// When secure, a note is dropped unless its type appears in the session's note type list,
		/// which FolderNoteType builds per user through User.LoadAndGetUserFolderNoteTypes.
		/// Unsecured results keep every note.
		/// </summary>
		protected override bool allowInsert(FolderNote obj)
		{
			//If we are secure, then add targeted folder notes types the user can see
			if (_secure && FolderNoteType.GetFolderNoteTypes(_session).Find(obj.FolderNoteType.ID) == null)
			{
				//Security guard
				return false;
			}

			return true;
		}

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

		#region Security Members

		public bool Secure
		{
			get { return _secure; }
			set { _secure = value; }
		}

		#endregion
	}
}

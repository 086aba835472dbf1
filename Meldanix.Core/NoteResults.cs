/*
 * Builds session-bound Note objects for the results base, refusing inserts without the ManageNotes
 * privilege while Secure is on, which is its default.
 */
using Meldanix.Types;
using Meldanix.Data.Legacy;

namespace Meldanix.Core
{
	internal class NoteResults : DataObjectResultsBase<Note>, ICoreSessionState, ISessionState
	{
		private Session _session;
		private bool _secure = true;

		[System.Obsolete("Do not use.")]
		public NoteResults() : base() { }

		protected override bool allowInsert(Note obj)
		{
			if (_secure)
			{
				if (!obj.CanI(NoteTypePrivilege.ManageNotes))
				{
					return false;
				}
			}

			return true;
		}

		protected override Note createObject()
		{
			return new Note(_session);
		}

		protected override bool postLoad(Note obj)
		{
			// Loaded page values drop by one, so a stored 3 becomes 2; clearing IsDirty afterwards
			// keeps this shift from marking the note as edited.
			obj.Page--;
			((DataObjectContainerBase)obj).IsDirty = false;
			return true;
		}

		public bool Secure
		{
			get
			{
				return _secure;
			}
			set
			{
				_secure = value;
			}
		}

		public object SessionObject
		{
			get
			{
				return _session;
			}
			set
			{
				// A value that is not a Session leaves the session null.
				_session = value as Session;
			}
		}

		public Session Session
		{
			get
			{
				return _session;
			}
			set
			{
				_session = value;
			}
		}
	}
}

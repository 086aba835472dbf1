using System;

namespace Meldanix
{
	/// <summary>
	/// Lock kinds on a document; several may be held at once and are combined with OR.
	/// </summary>
	[Flags]
	public enum LockTypes : long
	{
		Checkout        = 0x0001,
		Workflow        = 0x0002,
		Reindex         = 0x0004,
		ExclusiveView   = 0x0008,
		AutoFeed        = 0x0010,
		Keywords        = 0x0020,
		DocLock         = 0x0040,
		CheckIn = 128,
		DocCheckIn = 256,
		EditPage = 512,
		FTIndex = 1024,
		ForcedIndexLock = 2048,
		None = 0,
		Surrender = 4096,
		Update = 8192,
		Revision = 16384,
		Edit = 32768,
		Annotation = 65536,
		ProcessConvert = 131072,
		// The lock a Unity Form document is held under while a form is opened for editing.
		UnityForm = 262144,
		// The Canvas E-Form service's name for the lock a form document is held under while filled in.
		Formfill = UnityForm,
		// The lock Office Online takes on a document while it is edited through WOPI.
		WOPI = 524288,
		// The lock the Unity API takes on a document for its client.
		Unity = 1048576,
		CheckOut = Checkout,
		Document = DocLock,
		DocumentCheckOut = Checkout,
		DocumentLock = DocLock,
		Index = Reindex,
		DOCUMENT_LOCKED_BY_OTHERS = DocumentCheckOut,
		// The exclusive lock that form updates and disk group conversion take on a document.
		Exclusive = DocLock,
		// The workflow core's names: the document lock under its other spellings (records
		// management and store locks are document locks of a kind), the keyword lock, and the
		// check-out a document was automatically given.
		DOCLOCK = DocLock,
		RMLock = DocLock,
		Store = DocLock,
		DeleteLock = DocLock,
		KeywordData = Keywords,
		AutoCheckedOut = Checkout,
		All = Checkout | Workflow | Reindex | ExclusiveView | AutoFeed | Keywords | DocLock | CheckIn | DocCheckIn | EditPage | FTIndex | ForcedIndexLock | Surrender | Update | Revision | Edit | Annotation,

		// Names the callers use; no caller or data shows their numbers, so they take unused ones.
		TaskUnlock = 0x200000,
		// The Canvas services' names: a persistent check-out, the keyword, note and indexing
		// locks, and inserting pages under their names above.
		PersistentLock = Checkout,
		KeywordValueLock = Keywords,
		KeywordLock = Keywords,
		NoteLock = Annotation,
		DocumentIndexing = Reindex,
		InsertPages = EditPage,
		// The Canvas viewer's name for the lock an Office document is edited under.
		OfficeEdit = Edit,
		// The Canvas upload service's names for the page and annotation edits a document is
		// locked for: moving and burning annotations, burning redactions (annotation locks),
		// and moving and deleting pages (page edit locks).
		MoveAnnotations = Annotation,
		BurnAnnotations = Annotation,
		BurnRedactions = Annotation,
		MovePages = EditPage,
		DeletePages = EditPage,
	}
}

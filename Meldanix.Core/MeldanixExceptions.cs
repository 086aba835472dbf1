using System;
using Meldanix.Types;

namespace Meldanix.Core
{	
	/// <summary>
	/// Exception class to throws when the environment's folder has been successfully closed.
	/// </summary>
	public class ManagedFolderClosedException : MeldanixException
	{
		/// <summary>
		/// Each exception carries a fixed error code next to its message, so callers can tell the
		/// cases apart by code rather than by wording.
		/// </summary>
		private const string _errorCode = "MANAGEDFOLDERCLOSED";

		/// <summary>
		/// The constructors are internal, so only this assembly can raise these exceptions; other
		/// code can only catch them.
		/// </summary>
		internal ManagedFolderClosedException(String message) : base(message, _errorCode)
		{
		}
	}

	#region Document Exceptions

	/// <summary>
	/// Exception class to throws when the document is already present in the environment's folder.
	/// </summary>
	public class DocumentAlreadyInManagedFolderException : MeldanixException
	{
		private const string _errorCode = "DOCALREADYINMANAGEDFOLDER";

		internal DocumentAlreadyInManagedFolderException(String message)
			: base(message, _errorCode)
		{
		}
	}

	#endregion

	#region HoldReason Exceptions

	/// <summary>
	/// Exception class to throws when an environment already has a hold reason.
	/// </summary>
	public class HoldReasonAlreadyPlacedByUserException : MeldanixException
	{
		private const string _errorCode = "HOLDREASONALREADYPLACEDBYUSER";

		internal HoldReasonAlreadyPlacedByUserException(String message)
			: base(message, _errorCode)
		{
		}
	}

	#endregion

	#region Delete Exceptions

	/// <summary>
	/// Exception class to throws when a folder cannot be deleted.
	/// </summary>
	public class CannotDeleteManagedFolderException : MeldanixException
	{
		private const string _errorCode = "CANNOTDELETEMANAGEDFOLDER";

		internal CannotDeleteManagedFolderException(String message) : base(message, _errorCode)
		{
		}
	}
	#endregion

	#region User Administration Exceptions

	/// <summary>
	/// Exception class to throws when a user has inadequate security rights to delete a 
	///  folder.
	/// </summary>
	public class NoPrivilegesToDeleteFolderException : MeldanixException
	{
		private const string _errorCode = "NOPRIVILEGESTODELETEFOLDEREXCEPTION";

		internal NoPrivilegesToDeleteFolderException(String message) : base(message, _errorCode)
		{
		}
	}
	#endregion

	#region Password Exceptions

	/// <summary>
	/// Exception class to throws when a client session's password cannot be changed.
	/// </summary>
	public class PasswordChangeNoRightsException : MeldanixException
	{
		/// <summary>
		/// Password errors share the PASSWORD_ prefix, separating no rights, too long and too
		/// short.
		/// </summary>
		private const string _errorCode = "PASSWORD_NORIGHTS";
		internal PasswordChangeNoRightsException(String message)
			: base(message, _errorCode)
		{
		}
	}

	/// <summary>
	/// Exception class to throws when a client session's new password is longer than 
	/// allowed by the related settings.
	/// </summary>
	public class PasswordTooLongException : MeldanixException
	{
		private const string _errorCode = "PASSWORD_TOOLONG";
		internal PasswordTooLongException(String message)
			: base(message, _errorCode)
		{
		}
	}

	/// <summary>
	/// Exception class to throws when a client session's new password is shorter than
	/// allowed by the related settings.
	/// </summary>
	public class PasswordTooShortException : MeldanixException
	{
		private const string _errorCode = "PASSWORD_TOOSHORT";
		internal PasswordTooShortException(String message)
			: base(message, _errorCode)
		{
		}
	}
	#endregion

}

/*
 * Defines the exceptions the core library raises for password rules, user and group
 * administration, institutions, licensing, storage, locking, lookups, queries, authentication and
 * DICOM handling. Each class derives from MeldanixException, directly or through DICOMException,
 * and mostly just assembles three arguments for a base constructor: a message, a string error code
 * and a long numeric code. The message is either passed through from the caller or built here with
 * string.Format or concatenation. Most types pass 0 as the numeric code; a few look one up via
 * MeldanixErrorCodes.GetHRESULT, accept one from the caller, or overwrite HResult after
 * construction. A handful expose public lock fields filled in by chained constructors, and the
 * DICOM types use protected constructors so each subclass can substitute its own string code.
 */
namespace Meldanix.Core
{
    using System;
    using System.Security.Permissions;
    using Meldanix;
    using Meldanix.Common.Core;
    using Meldanix.Types;

    /// <summary>
    /// The four password-rule types from here to PasswordAlphaNumericException take a
    /// caller-written message and pair it with a fixed string code and numeric code 0. Their
    /// constructors are internal, so code outside this assembly and its friend assemblies can catch
    /// them by type but not create them.
    /// </summary>
    public class PasswordRecentlyUsedException : MeldanixException
    {
        // Private members
        private const string _errorCode = "PASSWORD_RECENTLYUSED";

        internal PasswordRecentlyUsedException(string message)
            : base(message, _errorCode, 0) { }
    }

    public class PasswordSameNameException : MeldanixException
    {
        // Private members
        private const string _errorCode = "PASSWORD_SAMENAME";

        internal PasswordSameNameException(string message)
            : base(message, _errorCode, 0) { }
    }

    public class PasswordRepeatCharactersException : MeldanixException
    {
        // Private members
        private const string _errorCode = "PASSWORD_REPEATCHARACTERS";

        internal PasswordRepeatCharactersException(string message)
            : base(message, _errorCode, 0) { }
    }

    public class PasswordAlphaNumericException : MeldanixException
    {
        // Private members
        private const string _errorCode = "PASSWORD_ALPHANUMERIC";

        internal PasswordAlphaNumericException(string message)
            : base(message, _errorCode, 0) { }
    }

    /// <summary>
    /// Unlike the four classes above, this type also accepts an optional HRESULT, which is applied
    /// after the base constructor runs instead of being passed to it.
    /// </summary>
    public class PasswordVerificationException : MeldanixException
    {
        // Private members
        private const string _errorCode = "PASSWORD_VERIFICATION";

        /// <summary>
        /// The base always receives 0 as its numeric code here. When hresult keeps its default of
        /// 0, HResult is left as the base constructor set it; any other value overwrites it once
        /// base construction has finished.
        /// </summary>
        internal PasswordVerificationException(string message, long hresult = 0)
            : base(message, _errorCode, 0) 
        {
            if (hresult != 0)
            {
                // In the default unchecked context the cast keeps only the low 32 bits. For
                // example, a long of 0x80000001 (2147483649) becomes the int -2147483647, the
                // signed form HResult stores.
                this.HResult = (int)hresult;
            }
        }
    }

    public class PasswordsUnequalException : MeldanixException
    {
        // Private members
        private const string _errorCode = "PASSWORDS_UNEQUAL";

        /// <summary>
        /// This follows the same pattern as PasswordVerificationException: 0 goes to the base, and
        /// a nonzero hresult then replaces HResult, narrowed to int by the cast below.
        /// </summary>
        internal PasswordsUnequalException(string message, long hresult = 0)
            : base(message, _errorCode, 0) 
        {
            if (hresult != 0)
            {
                this.HResult = (int)hresult;
            }
        }
    }

    /// <summary>
    /// This rights failure carries a string code. The run of types that starts with the next class
    /// passes a null code instead.
    /// </summary>
    public class SessionDoesNotHaveUserConfigRightsException : MeldanixException
    {
        // Private members
        private const string _errorCode = "SESSION_DOES_NOT_HAVE_USER_CONFIG_RIGHTS";

        internal SessionDoesNotHaveUserConfigRightsException(string message)
            : base(message, _errorCode, 0) { }
    }

    /// <summary>
    /// Here and in many classes below, _errorCode is a null constant, so the base constructor
    /// receives a null string code. Among those classes, only the exception's type tells one
    /// failure from another.
    /// </summary>
    public class SessionDoesNotHaveUserGroupAdminRightsException : MeldanixException
    {
        // Private members
        private const string _errorCode = null;

        internal SessionDoesNotHaveUserGroupAdminRightsException(string message)
            : base(message, _errorCode, 0) { }
    }

    /// <summary>
    /// The user-name and institution types from here through InstitutionNotFoundException all use
    /// the null code and a caller message. Handlers therefore have to tell them apart by catch
    /// clause rather than by code.
    /// </summary>
    public class UserNameTooLargeException : MeldanixException
    {
        // Private members
        private const string _errorCode = null;

        internal UserNameTooLargeException(string message)
            : base(message, _errorCode, 0) { }
    }

    public class UserNameZeroCharactersException : MeldanixException
    {
        // Private members
        private const string _errorCode = null;

        internal UserNameZeroCharactersException(string message)
            : base(message, _errorCode, 0) { }
    }

    public class UserNameAlreadyExistsException : MeldanixException
    {
        // Private members
        private const string _errorCode = null;

        internal UserNameAlreadyExistsException(string message)
            : base(message, _errorCode, 0) { }
    }

    public class InstitutionIDRequiredException : MeldanixException
    {
        // Private members
        private const string _errorCode = null;

        internal InstitutionIDRequiredException(string message)
            : base(message, _errorCode, 0) { }
    }

    public class InvalidInstitutionException : MeldanixException
    {
        // Private members
        private const string _errorCode = null;

        internal InvalidInstitutionException(string message)
            : base(message, _errorCode, 0) { }
    }

    public class InstitutionNotFoundException : MeldanixException
    {
        // Private members
        private const string _errorCode = null;

        internal InstitutionNotFoundException(string message)
            : base(message, _errorCode, 0) { }
    }

    /// <summary>
    /// The two administration-restriction types that follow also pass a null code.
    /// CannotDeleteCurrentSessionUserException, after them, switches back to a fixed string code.
    /// </summary>
    public class CannotAdministerManagerOrAdministratorException : MeldanixException
    {
        // Private members
        private const string _errorCode = null;

        internal CannotAdministerManagerOrAdministratorException(string message)
            : base(message, _errorCode, 0) { }
    }

    /// <summary>
    /// From here through UserIsInOrgChartException, each type carries its own string code with
    /// numeric code 0, and the message is whatever the throwing code supplies.
    /// </summary>
    public class CannotDeleteCurrentSessionUserException : MeldanixException
    {
        // Private members
        private const string _errorCode = "CANNOT_DELETE_CURRENT_SESSION_USER";

        internal CannotDeleteCurrentSessionUserException(string message)
            : base(message, _errorCode, 0) { }
    }

    public class UserAlreadyDeletedException : MeldanixException
    {
        // Private members
        private const string _errorCode = "USER_ALREADY_DELETED";

        internal UserAlreadyDeletedException(string message)
            : base(message, _errorCode, 0) { }
    }

    public class MedRecordsOutstandingWorkException : MeldanixException
    {
        // Private members
        private const string _errorCode = "MEDICAL_RECORDS_WORK_OUTSTANDING";

        internal MedRecordsOutstandingWorkException(string message)
            : base(message, _errorCode, 0) { }
    }

    public class UserIsInOrgChartException : MeldanixException
    {
        // Private members
        private const string _errorCode = "USER_IS_IN_ORG_CHART";

        internal UserIsInOrgChartException(string message)
            : base(message, _errorCode, 0) { }
    }

    /// <summary>
    /// The group-membership, institutional-session, licence-option and user-settings types from
    /// here through CannotPerformOperationOnManagerOrAdministratorException all pass the null code
    /// and numeric code 0.
    /// </summary>
    public class UserAlreadyMemberOfGroupException : MeldanixException
    {
        // Private members
        private const string _errorCode = null;

        internal UserAlreadyMemberOfGroupException(string message)
            : base(message, _errorCode, 0) { }
    }

    public class UserIsNotMemberOfGroupException : MeldanixException
    {
        // Private members
        private const string _errorCode = null;

        internal UserIsNotMemberOfGroupException(string message)
            : base(message, _errorCode, 0) { }
    }

    public class ManagerCannotBeRemovedFromManagerGroupException : MeldanixException
    {
        // Private members
        private const string _errorCode = null;

        internal ManagerCannotBeRemovedFromManagerGroupException(string message)
            : base(message, _errorCode, 0) { }
    }

    public class SessionDoesNotHaveRightsForSpecifiedGroupException : MeldanixException
    {
        // Private members
        private const string _errorCode = null;

        internal SessionDoesNotHaveRightsForSpecifiedGroupException(string message)
            : base(message, _errorCode, 0) { }
    }

    public class SystemNotInstitutionalException : MeldanixException
    {
        // Private members
        private const string _errorCode = null;

        internal SystemNotInstitutionalException(string message)
            : base(message, _errorCode, 0) { }
    }

    public class SessionNotInstitutionalSuperUserException : MeldanixException
    {
        // Private members
        private const string _errorCode = null;

        internal SessionNotInstitutionalSuperUserException(string message)
            : base(message, _errorCode, 0) { }
    }

    public class LicenseOptionSetViaMethodException : MeldanixException
    {
        // Private members
        private const string _errorCode = null;

        internal LicenseOptionSetViaMethodException(string message)
            : base(message, _errorCode, 0) { }
    }

    public class UserMustBeCurrentSessionException : MeldanixException
    {
        // Private members
        private const string _errorCode = null;

        internal UserMustBeCurrentSessionException(string message)
            : base(message, _errorCode, 0) { }
    }

    public class UserSettingsConfigurationOptionNotSupportedInCoreException : MeldanixException
    {
        // Private members
        private const string _errorCode = null;

        internal UserSettingsConfigurationOptionNotSupportedInCoreException(string message)
            : base(message, _errorCode, 0) { }
    }

    public class CannotPerformOperationOnManagerOrAdministratorException : MeldanixException
    {
        // Private members
        private const string _errorCode = null;

        internal CannotPerformOperationOnManagerOrAdministratorException(string message)
            : base(message, _errorCode, 0) { }
    }

    /// <summary>
    /// Unlike its neighbours, this constructor is public, so code outside this assembly can create
    /// and throw this exception too.
    /// </summary>
    public class SessionDoesNotHaveRightsException : MeldanixException
    {
        // Private members
        private const string _errorCode = null;

        public SessionDoesNotHaveRightsException(string message)
            : base(message, _errorCode, 0) { }
    }

    /// <summary>
    /// This type pairs its fixed string code with a caller message and numeric code 0.
    /// </summary>
    public class MinimumConfiguredVersionException : MeldanixException
    {
        // Private members
        private const string _errorCode = "MINCONFIGUREDVERSION";

        internal MinimumConfiguredVersionException(string message)
            : base(message, _errorCode, 0) { }
    }

    /// <summary>
    /// Exception is thrown when database version is not supported due to the version being greater than supported version.
    /// </summary>
    public class UnsupportedDatabaseVersionException : MeldanixException
    {
        /// <summary>
        /// Instantiates an instance of the <see cref="UnsupportedDatabaseVersionException"/> class.
        /// </summary>
        /// <param name="message">The exception message.</param>
        public UnsupportedDatabaseVersionException(string message)
            : base (message, "DATABASEVERSION_NOTSUPPORTED", 0)
        {
        }
    }

    /// <summary>
    /// The string code is given inline rather than through a const field. The base receives the
    /// same kind of argument either way.
    /// </summary>
    public class UnsupportedCryptoConfigurationException : MeldanixException
    {
        internal UnsupportedCryptoConfigurationException(string message)
            : base(message, "CRYPTOCONFIGSETTING_NOTSUPPORTED", 0) { }
    }

    /// <summary>
    /// Unlike the other types here, the caller supplies both the string code and the
    /// MeldanixErrorCodeIndexes value, so the codes depend on each throw site rather than being
    /// fixed by the type.
    /// </summary>
    public class CryptoException : MeldanixException
    {
        /// <summary>
        /// The numeric code is looked up from the enum value, widened to long and passed as
        /// the numeric code.
        /// </summary>
        internal CryptoException(string message, string errorCode, MeldanixErrorCodeIndexes meldanixErrorCode)
            : base(message, errorCode, (long)MeldanixErrorCodes.GetHRESULT(meldanixErrorCode))
        {
        }
    }

    /// <summary>
    /// The code is an inline literal, and the message comes from the caller.
    /// </summary>
    public class EulaNotApprovedException : MeldanixException
    {
        internal EulaNotApprovedException(string message)
            : base(message, "EULA_NOT_APPROVED", 0)
		{
        }
    }

    /// <summary>
    /// This type takes a caller message with a fixed string code and numeric code 0.
    /// </summary>
    public class InvalidCertificateException : MeldanixException
    {
        // Private members
        private const string _errorCode = "INVALID_CERTIFICATE";

        internal InvalidCertificateException(string message)
            : base(message, _errorCode, 0) { }
    }

    /// <summary>
    /// A null string code is paired with a numeric code from MeldanixErrorCodes.GetHRESULT. The
    /// integer literal in the constructor is cast to MeldanixErrorCodeIndexes for that lookup and
    /// the result is widened to long.
    /// </summary>
    public class NamedLicenseUnavailableToAssignException : MeldanixException
    {
        // Private members
        private const string _errorCode = null;
        internal NamedLicenseUnavailableToAssignException(string message)
            : base(message, _errorCode, (long)MeldanixErrorCodes.GetHRESULT((MeldanixErrorCodeIndexes)63)) { }
    }

    /// <summary>
    /// The licensing types from here through MaxConcurrentLicensesException each fix both codes: a
    /// string constant, and an HRESULT found by casting an integer literal to
    /// MeldanixErrorCodeIndexes. Changing a literal changes the numeric code callers receive, so it
    /// has to stay aligned with the enum's members.
    /// </summary>
    public class PilotLicenseExpiredException : MeldanixException
    {
        // Private members
        private const string _errorCode = "PILOT_LICENSE_EXPIRED";

        internal PilotLicenseExpiredException(string message)
           : base(message, _errorCode, (long)MeldanixErrorCodes.GetHRESULT((MeldanixErrorCodeIndexes)59)) { }
    }

    public class LicenseNotAssignedException : MeldanixException
    {
        // Private members
        private const string _errorCode = "LICENSE_NOT_AVAILABLE";

        /// <summary>
        /// LicenseNotAssignedException and InvalidLicensingException have public constructors; the
        /// other licensing types can only be created inside this assembly.
        /// </summary>
        public LicenseNotAssignedException(string message)
            : base(message, _errorCode, (long)MeldanixErrorCodes.GetHRESULT((MeldanixErrorCodeIndexes)62)) { }
    }

    public class InvalidLicensingException : MeldanixException
    {
        // Private members
        private const string _errorCode = "INVALID_LICENSING";

        public InvalidLicensingException(string message)
            : base(message, _errorCode, (long)MeldanixErrorCodes.GetHRESULT((MeldanixErrorCodeIndexes)57)) { }
    }

    public class MaxLicensesException : MeldanixException
    {
        // Private members
        private const string _errorCode = "MAX_LICENSES";

        internal MaxLicensesException(string message)
           : base(message, _errorCode, (long)MeldanixErrorCodes.GetHRESULT((MeldanixErrorCodeIndexes)53)) { }
    }

    public class MaxConcurrentLicensesException : MeldanixException
    {
        // Private members
        private const string _errorCode = "MAX_CONCURRENT_LICENSES";

        internal MaxConcurrentLicensesException(string message)
           : base(message, _errorCode, (long)MeldanixErrorCodes.GetHRESULT((MeldanixErrorCodeIndexes)61)) { }
    }

    /// <summary>
    /// This type takes a caller message with its own string code and numeric code 0.
    /// </summary>
    public class UncommittedPlatterNotFoundException : MeldanixException
    {
        // Private members
        private const string _errorCode = "UNCOMMITTED_PLATTER_NOTFOUND";

        internal UncommittedPlatterNotFoundException(string message)
           : base(message, _errorCode, 0) { }
    }

    public class PlatterNotPathedException : MeldanixException
    {
        // Private members
        private const string _errorCode = "DISKGROUP_PLATTERNOTPATHED";

        /// <summary>
        /// This overload passes the caller's message through unchanged.
        /// </summary>
        internal PlatterNotPathedException(string message)
           : base(message, _errorCode, 0) { }

        /// <summary>
        /// Both overloads share one code. This one prefixes the path: path "D:\store" with message
        /// "Check the volume." gives "Path 'D:\store' was not found. Check the volume.". A null
        /// path is formatted as an empty string between the quotes.
        /// </summary>
        internal PlatterNotPathedException(string message, string path)
            : base(string.Format("Path '{0}' was not found. {1}", path, message), _errorCode, 0) { }
    }

    /// <summary>
    /// Each of the two redaction types takes only a caller message, with its own string code and
    /// numeric code 0.
    /// </summary>
    public class RedactionDocumentTypeNotConfigured : MeldanixException
    {
        // Private members
        private const string _errorCode = "STORAGE_REDACTION_DOCUMENT_TYPE_NOT_CONFIGURED";

        internal RedactionDocumentTypeNotConfigured(string message)
           : base(message, _errorCode, 0) { }
    }

    public class RedactionKeywordTypeNotConfigured : MeldanixException
    {
        // Private members
        private const string _errorCode = "STORAGE_REDACTION_KEYWORD_TYPE_NOT_CONFIGURED";

        internal RedactionKeywordTypeNotConfigured(string message)
           : base(message, _errorCode, 0) { }
    }

    public class OverlappingPageRangeException : MeldanixException
    {
        // Private members
        private const string _errorCode = "PAGERANGE_OVERLAP";

        /// <summary>
        /// The message embeds both ranges through their own ToString, so its wording depends on how
        /// PageRange renders itself. The string code and numeric code 0 are fixed.
        /// </summary>
        internal OverlappingPageRangeException(PageRangeSet.PageRange pair1, PageRangeSet.PageRange pair2)
            : base
            (
                string.Format
                (
                    "Range Pair '{0}' overrlaps with '{1}'",
                    pair1.ToString(),
                    pair2.ToString()),
                _errorCode,
                0
            )
        { }
    }

    public class InvalidKeywordException : MeldanixException
    {
        // Private members
        private const string _errorCode = "INVALID_KEYWORD";

        /// <summary>
        /// The message is built from both arguments. For example, ("Date", "13/45") gives "Invalid
        /// keyword value, type = Date, value = 13/45". A null value is formatted as an empty
        /// string.
        /// </summary>
        public InvalidKeywordException(string keywordTypeName, string value)
            : base
            (
                string.Format
                (
                    "Invalid keyword value, type = {0}, value = {1}",
                    keywordTypeName,
                    value),
                    _errorCode,
                    0
            )
        { }
    }

    /// <summary>
    /// Errors that happen because of invalid configuration values stored in the database.
    /// </summary>
    public class InvalidConfigurationException : MeldanixException
    {
        /// <summary>
        /// Represents an error code for an invalid configuration stored in the database.
        /// </summary>
        private const string _errorCode = "INVALID_CONFIGURATION";

        /// <summary>
        /// Create an invalid configuration error from a message.
        /// </summary>
        /// <param name="msg">The user provided message as to why this is considered invalid. Should be something an Admin can do to fix it, like delete a value.</param>
        public InvalidConfigurationException(string msg)
            : base
            (
                msg,
                _errorCode,
                0
            )
        {

        }

        /// <summary>
        /// Create an invalid configuration error from a message and exception.
        /// </summary>
        /// <param name="msg">The user provided message as to why this is considered invalid. Should be something an Admin can do to fix it, like delete a value.</param>
        /// <param name="ex">The inner exception that can be used as debugging information. This exception will not be displayed to admins, and can contain technical stacks.</param>
         public InvalidConfigurationException(string msg, Exception ex)
            : base
            (
                msg,
                _errorCode,
                ex,
                0
            )
        {

        }
    }

    /// <summary>
    /// Both overloads share USER_NOT_FOUND, so handlers see the same code whether the lookup was by
    /// ID or described in text.
    /// </summary>
    public class UserNotFoundException : MeldanixException
    {
        // Private members
        private const string _errorCode = "USER_NOT_FOUND";

        /// <summary>
        /// The ID is embedded in a fixed sentence: userId 42 gives "Invalid user #(42) requested".
        /// </summary>
        public UserNotFoundException(long userId)
            : base
            (
                string.Format("Invalid user #({0}) requested", userId), _errorCode, 0
            )
        { }

        /// <summary>
        /// The text is used verbatim as the message.
        /// </summary>
        public UserNotFoundException(string text)
            : base(text, _errorCode, 0)
        {
        }
    }

    public class UserGroupNotFoundException : MeldanixException
    {
        // Private members
        private const string _errorCode = "USERGROUP_NOT_FOUND";

        /// <summary>
        /// This mirrors UserNotFoundException: usergroupId 7 gives "Invalid user group #(7)
        /// requested".
        /// </summary>
        public UserGroupNotFoundException(long usergroupId)
            : base(string.Format("Invalid user group #({0}) requested", usergroupId), _errorCode, 0)
        { }

        public UserGroupNotFoundException(string text)
            : base(text, _errorCode, 0)
        {
        }
    }

    /// <summary>
    /// This type takes a caller text with its own string code. The constructor is public.
    /// </summary>
    public class UserGroupNameAlreadyExistsException : MeldanixException
    {
        // Private members
        private const string _errorCode = "USERGROUP_NAME_ALREADY_EXISTS";

        public UserGroupNameAlreadyExistsException(string text)
            : base(text, _errorCode, 0) { }
    }

    /// <summary>
    /// This type takes a caller message with its own string code and numeric code 0. The
    /// constructor is internal.
    /// </summary>
    public class UserGroupNameTooLargeException : MeldanixException
    {
        // Private members
        private const string _errorCode = "USERGROUP_NAME_TOO_LARGE";

        internal UserGroupNameTooLargeException(string message)
            : base(message, _errorCode, 0) { }
    }

    /// <summary>
    /// This type takes a caller text with its own string code. The constructor is public.
    /// </summary>
    public class SessionNotConnectedException : MeldanixException
    {
        // Private members
        private const string _errorCode = "SESSION_NOT_CONNECTED";

        public SessionNotConnectedException(string text)
            : base(text, _errorCode, 0) { }
    }
    

    /// <summary>
    /// Besides the message, this type exposes public lock fields that a handler can inspect. How
    /// many of them are filled depends on which constructor was used.
    /// </summary>
    public class DocumentLockedException : MeldanixException
    {
        // Private members
        private const string _errorCode = "DOCUMENT_LOCKED";
        //Keep public
        public LockTypes? LockType;
        /// <summary>
        /// This field is set only by the three-argument constructor and stays null otherwise, so a
        /// reader must check HasValue first. LockType is likewise null when only the document is
        /// given.
        /// </summary>
        public DocLockLockTypes? DocLockTypes;
        public LockableItemList LockableItemList;

        /// <summary>
        /// The message embeds the document's ID: ID 17 gives "Document # 17 is locked". doc is
        /// dereferenced while the message is built, so it must not be null.
        /// </summary>
        internal DocumentLockedException(Document doc)
            : base(
                "Document # " + doc.ID.ToString() + " is locked",
                _errorCode,
                0)
        { }

        /// <summary>
        /// This chains to the single-argument constructor so the message is built in one place,
        /// then records the lock types.
        /// </summary>
        internal DocumentLockedException(Document doc, LockTypes locks)
            : this(doc)
        {
            this.LockType = locks;
        }

        /// <summary>
        /// The chain runs through the two-argument form, then the one-argument form, then the base.
        /// The base finishes first, LockType is set next, and DocLockTypes is set last.
        /// </summary>
        internal DocumentLockedException(Document doc, LockTypes locks, DocLockLockTypes doclocks)
            : this(doc, locks)
        {
            this.DocLockTypes = doclocks;
        }
    }

    /// <summary>
    /// Two overloads share UNABLE_TO_STORE_DOCUMENT but differ in numeric code: the message-only
    /// form passes 0, while the file-type form looks one up.
    /// </summary>
    public class DocumentStorageException : MeldanixException
    {
        // Private members
        private const string _errorCode = "UNABLE_TO_STORE_DOCUMENT";
        //Keep public
        public LockTypes? LockType;
        public LockableItemList LockableItemList;

        internal DocumentStorageException(string message)
            : base(
                message,
                _errorCode,
                0)
        { }

        /// <summary>
        /// Both file types are formatted through their ToString. The numeric code comes from
        /// casting the integer literal to MeldanixErrorCodeIndexes and resolving it through
        /// GetHRESULT.
        /// </summary>
        internal DocumentStorageException(
                    FileType currentFileType,
                    FileType requestedFileType)
            : base(
                string.Format(
                        "The current Filetype: {0}, is not valid for storage as the requested Filetype: {1}",
                        currentFileType,
                        requestedFileType),
                _errorCode,
                (long)MeldanixErrorCodes.GetHRESULT(
                    (MeldanixErrorCodeIndexes)129))
        { }
    }

    public class FolderLockedException : MeldanixException
    {
        // Private members
        private const string _errorCode = "FOLDER_LOCKED";
        //Keep public
        public Folder.LockTypes? LockType;
        public LockableItemList LockableItemList;

        /// <summary>
        /// The message embeds the folder ID: ID 9 gives "Folder # 9 is locked". fold must not be
        /// null, because its ID is read while the message is built.
        /// </summary>
        internal FolderLockedException(Folder fold)
            : base(
                "Folder # " + fold.ID.ToString() + " is locked",
                _errorCode,
                0)
        {}
    }

    /// <summary>
    /// This type takes a caller message with its own string code and numeric code 0.
    /// </summary>
    public class LockStateQueryException : MeldanixException
    {
        // Private members
        private const string _errorCode = "LOCK_QUERY";

        internal LockStateQueryException(string message)
            : base(message, _errorCode, 0) { }
    }    

    /// <summary>
    /// Unlike most types here, both overloads pass the caller's hresult straight through as the
    /// numeric code instead of 0, and they share one string code.
    /// </summary>
    public class AuthenticationException : MeldanixException
    {
        /// <summary>
        /// This builds the message and delegates to the two-argument overload. Concatenation turns
        /// a null userName or dataSourceName into an empty string rather than failing. For example,
        /// ("svc", "Main") gives "Authentication Failed for user 'svc' on Datasource 'Main'.".
        /// </summary>
        public AuthenticationException(long hresult, string userName, string dataSourceName)
            : this(hresult, "Authentication Failed for user '" + userName + "' on Datasource '" + dataSourceName + "'.") { }

        public AuthenticationException(long hresult, string message)
            : base(message, "SESSION_AUTHENTICATION_FAILED", hresult) { }
    }
   

    /// <summary>
    /// This type takes a caller message with an inline string code and numeric code 0.
    /// </summary>
    public class InvalidSessionException : MeldanixException
    {
        public InvalidSessionException(string message)
            : base (message, "INVALID_SESSIONID", 0)
        {
        }
    }

    public class DomainAuthenticationException : MeldanixException
    {
        /// <summary>
        /// The domain is quoted in a fixed sentence: "CORP" gives "Domain 'CORP' is invalid or
        /// could not be found.". A null domain leaves the quotes empty.
        /// </summary>
        public DomainAuthenticationException(string domain)
            : base ("Domain '" + domain + "' is invalid or could not be found.", "DOMAIN_NOT_FOUND", 0)
        {
        }
    }

    /// <summary>
    /// This type takes no arguments; the message, code and numeric code are all fixed.
    /// </summary>
    public class SystemLockedoutException : MeldanixException
    {
        // Private members
        private const string _errorCode = "SESSION_SYSTEM_LOCKEDOUT";

        public SystemLockedoutException()
            : base("Failed to connect. System is currently locked out. Please contact your system administrator.", _errorCode,
                    0) { }
    }

    public class UserAccountLockedException : MeldanixException
    {
        private const string _errorCode = "SESSION_USER_ACCOUNT_LOCKED";

        /// <summary>
        /// The account name is quoted into a fixed sentence. Concatenation renders a null userName
        /// as empty quotes.
        /// </summary>
        internal UserAccountLockedException(string userName)
            : base("Failed to connect. User account '" + userName + "' is locked.", _errorCode, 0) { }
    }

    /// <summary>
    /// The three types from here through DuplicateKeyException each take a caller message with
    /// their own string code and numeric code 0.
    /// </summary>
    public class LdapGeneralException : MeldanixException
    {
        // Private members
        private const string _errorCode = "LDAP_GENERAL_ERROR";

        internal LdapGeneralException(string message)
            : base(message, _errorCode, 0) { }
    }

    public class VerifyUserPasswordException : MeldanixException
    {
        // Private members
        private const string _errorCode = "VERIFY_USER_PASSWORD_ERROR";

        internal VerifyUserPasswordException(string message)
            : base(message, _errorCode, 0) { }
    }

    public class DuplicateKeyException : MeldanixException
    {
        // Private members
        private const string _errorCode = "DUPLICATE_KEY_ERROR";

        internal DuplicateKeyException(string message)
            : base(message, _errorCode, 0) { }
    }

    /// <summary>
    /// This type and the two after it take no arguments and supply a fixed message. That message
    /// says no constraints were applied, or too few for folder queries, or that no documents were
    /// specified.
    /// </summary>
    public class DocumentQueryException : MeldanixException
    {
        // Private members
        private const string _errorCode = "DOCUMENT_QUERY_NO_CONSTRAINTS";

        internal DocumentQueryException()
            : base("Failed to execute query. No constraints have been applied.",
                   _errorCode,
                   0) { }
    }

    public class FolderQueryException : MeldanixException
    {
        // Private members
        private const string _errorCode = "FOLDER_QUERY_NO_CONSTRAINTS";

        internal FolderQueryException()
            : base("Failed to execute query. Insufficient constraints have been applied.",
                _errorCode,
                0) { }
    }

    public class ListReportException : MeldanixException
    {
        // Private members
        private const string _errorCode = "LIST_REPORT_EXCEPTION";

        internal ListReportException()
            : base("Failed to create list report. No documents have been specified.", _errorCode, 0) { }
    }

    /// <summary>
    /// The revision, rendition and page-range types from here through InvalidPageRangeException
    /// pass the null code with a caller message.
    /// </summary>
    public class RevisionDoesNotExistException : MeldanixException
    {
        // Private members
        private const string _errorCode = null;

        internal RevisionDoesNotExistException(string message)
            : base(message, _errorCode, 0) { }
    }

    public class RenditionDoesNotExistException : MeldanixException
    {
        // Private members
        private const string _errorCode = null;

        internal RenditionDoesNotExistException(string message)
            : base(message, _errorCode, 0) { }
    }

    public class InvalidPageRangeException : MeldanixException
    {
        // Private members
        private const string _errorCode = null;

        internal InvalidPageRangeException(string message)
            : base(message, _errorCode, 0) { }
    }

    /// <summary>
    /// This type takes no arguments; it always reports the same fixed checksum-mismatch message.
    /// </summary>
    public class EncryptionChecksumException : MeldanixException
    {
        // Private members
        private const string _errorCode = "ENCRYPTION_EXCEPTION";

        internal EncryptionChecksumException()
            : base("Executable encryption key does not match keycheckstring checksum", _errorCode, 0) { }
    }

    /// <summary>
    /// The not-found types from here through KeywordGroupNotFoundException, and the revisable-type
    /// check among them, have public constructors and pass a caller message with their own string
    /// code and numeric code 0.
    /// </summary>
    public class DocumentNotFoundException : MeldanixException
    {
        // Private members
        private const string _errorCode = "DOCUMENT_NOT_FOUND";

        public DocumentNotFoundException(string message)
            : base(message, _errorCode, 0) { }
    }

    public class FolderNotFoundException : MeldanixException
    {
        // Private members
        private const string _errorCode = "FOLDER_NOT_FOUND";

        public FolderNotFoundException(string message)
            : base(message, _errorCode, 0) { }
    }

    public class NoteTypeNotFoundException : MeldanixException
    {
        // Private members
        private const string _errorCode = "NOTE_TYPE_NOT_FOUND";

        public NoteTypeNotFoundException(string message)
            : base(message, _errorCode, 0) { }
    }

    public class KeywordTypeNotFoundException : MeldanixException
    {
        // Private members
        private const string _errorCode = "KEYWORDTYPE_NOT_FOUND";

        public KeywordTypeNotFoundException(string message)
            : base(message, _errorCode, 0) { }
    }

    public class DocumentTypeNotFoundException : MeldanixException
    {
        // Private members
        private const string _errorCode = "DOCUMENTTYPE_NOT_FOUND";

        public DocumentTypeNotFoundException(string message)
            : base(message, _errorCode, 0) { }
    }

    public class DocumentTypeNotRevisableException : MeldanixException
    {
        // Private members
        private const string _errorCode = "DOCUMENTTYPE_NOT_REVISABLE";


        public DocumentTypeNotRevisableException(string message)
            : base(message, _errorCode, 0) { }
    }

    public class FolderTypeNotFoundException : MeldanixException
    {
        // Private members
        private const string _errorCode = "FOLDERTYPE_NOT_FOUND";

        public FolderTypeNotFoundException(string message)
            : base(message, _errorCode, 0) { }
    }

    public class FileTypeNotFoundException : MeldanixException
    {
        // Private members
        private const string _errorCode = "FILETYPE_NOT_FOUND";

        public FileTypeNotFoundException(string message)
            : base(message, _errorCode, 0) { }
    }

    public class KeywordGroupNotFoundException : MeldanixException
    {
        // Private members
        private const string _errorCode = "KEYWORDGROUP_NOT_FOUND";

        public KeywordGroupNotFoundException(string message)
            : base(message, _errorCode, 0) { }
    }

    /// <summary>
    /// This type and the two after it each take a caller message with their own string code and
    /// numeric code 0.
    /// </summary>
    public class IntegrationAuthenticationException : MeldanixException
    {
        // Private members
        private const string _errorCode = "LOGIN_FAILURE";

        public IntegrationAuthenticationException(string message)
            : base(message, _errorCode, 0) { }
    }

    public class WorkflowLifeCycleNotFoundException : MeldanixException
    {
        // Private members
        private const string _errorCode = "WORKFLOW_LIFE_CYCLE_NOT_FOUND";

        public WorkflowLifeCycleNotFoundException(string message)
            : base(message, _errorCode, 0) { }
    }

    public class InvalidClientRightsException : MeldanixException
    {
        // Private members
        private const string _errorCode = "INVALID_CLIENT_RIGHTS";

        public InvalidClientRightsException(string message)
            : base(message, _errorCode, 0) { }
    }

    /// <summary>
    /// This type and UserIsDisabledException differ from the three above only in having internal
    /// constructors.
    /// </summary>
    public class UserDoesNotHaveClientRightsException : MeldanixException
    {
        // Private members
        private const string _errorCode = "USER_DOES_NOT_HAVE_CLIENT_RIGHTS";

        internal UserDoesNotHaveClientRightsException(string message)
            : base(message, _errorCode, 0) { }
    }

    public class UserIsDisabledException : MeldanixException
    {
        // Private members
        private const string _errorCode = "USER_IS_DISABLED";

        internal UserIsDisabledException(string message)
            : base(message, _errorCode, 0) { }
    }

    /// <summary>
    /// [Serializable] is applied to this class and to every DICOM subclass below it.
    /// </summary>
    [Serializable]
    public class DICOMException : MeldanixException
    {
        // Private members
        private const string _errorCode = "DICOM_EXCEPTION";

        /// <summary>
        /// The public form fixes DICOM_EXCEPTION as the code.
        /// </summary>
        public DICOMException(string message)
            : base(message, _errorCode, 0) { }

        /// <summary>
        /// This protected overload lets subclasses replace DICOM_EXCEPTION with their own code
        /// while still passing numeric code 0.
        /// </summary>
        protected DICOMException(string message, string errorCode)
            : base(message, errorCode, 0) { }

        /// <summary>
        /// This is the same as the overload above but also forwards an inner exception, through the
        /// four-argument base constructor.
        /// </summary>
        protected DICOMException(string message, string errorCode, Exception innerException)
            : base(message, errorCode, innerException, 0) { }
    }

    [Serializable]
    public class VNADICOMException : DICOMException
    {
        // Private members
        private const string _errorCode = "VNA_DICOM_EXCEPTION";

        /// <summary>
        /// The _errorCode constant here is this class's own private constant. It is passed up
        /// through DICOMException's protected two-argument constructor, so a plain
        /// VNADICOMException carries VNA_DICOM_EXCEPTION rather than DICOM_EXCEPTION.
        /// </summary>
        public VNADICOMException(string message)
            : base(message, _errorCode) {}

        /// <summary>
        /// This protected pass-through lets subclasses of this type supply their own code in turn.
        /// </summary>
        protected VNADICOMException(string message, string errorCode)
            : base (message, errorCode) {}
    }

    [Serializable]
    public class DICOMLicenseException : DICOMException
    {
        // Private members
        private const string _errorCode = "DICOM_INVALID_LICENSING";

        /// <summary>
        /// The licensing code reaches the base through DICOMException's protected two-argument
        /// overload.
        /// </summary>
        public DICOMLicenseException(string message)
            : base(message, _errorCode) { }

        /// <summary>
        /// The inner exception travels with the code through DICOMException's three-argument
        /// protected constructor.
        /// </summary>
        public DICOMLicenseException(string message, Exception innerException)
            : base(message, _errorCode, innerException) { }
    }

    [Serializable]
    public class DICOMVendorNotSupportedException : DICOMException
    {
        // Private members
        private const string _errorCode = "DICOM_VENDOR_NOT_SUPPORTED_EXCEPTION";

        /// <summary>
        /// This type passes its own code through DICOMException's protected two-argument
        /// constructor.
        /// </summary>
        public DICOMVendorNotSupportedException(string message)
            : base(message, _errorCode) { }
    }

    [Serializable]
    public class DICOMParameterException : DICOMException
    {
        // Private members
        private const string _errorCode = "DICOM_PARAMETER_EXCEPTION";

        /// <summary>
        /// This type passes its own code through DICOMException's protected two-argument
        /// constructor.
        /// </summary>
        public DICOMParameterException(string message)
            : base(message, _errorCode) { }
    }

    [Serializable]
    public class VNADICOMViewTemplateIsNotViewableException : VNADICOMException
    {
        // Private members
        private const string _errorCode = "VNA_DICOM_VIEW_TEMPLATE_EXCEPTION";

        /// <summary>
        /// The code travels through three levels: VNADICOMException's protected constructor, then
        /// DICOMException's, then MeldanixException with numeric code 0. A catch for
        /// VNADICOMException or DICOMException therefore also catches this type.
        /// </summary>
        public VNADICOMViewTemplateIsNotViewableException(string message)
            : base(message, _errorCode) { }
    }
}

namespace Meldanix.Unity.Configuration
{
    /// <summary>
    /// Provides access to the Unity.Designer application.Settings object.
    /// </summary>
    public class AppSettings
    {
        /// <summary>
        /// Holds zero until SetLengths runs, so every length property reads zero before the service
        /// fills it in.
        /// </summary>
        private int _fileNameFieldLength;
        private int _projectVersionCommentsFieldLength;
        private int _projectNameFieldLength;
        private int _projectDescriptionFieldLength;
        private int _operationNameFieldLength;
        private int _connectionStringNameLength;
        private int _connectionStringValueLength;
        private int _connectionStringDescLength;
        private int _configurationItemNameLength;
        private int _configurationItemValueLength;
        private int _configurationItemDescLength;
        private int _clientDisplayNameLength;
        private int _clientDisplayHelpTextLength;
        /// <summary>
        /// Unlike the lengths, the admin flag and user id are set through public setters rather
        /// than SetLengths.
        /// </summary>
        private bool _isUnityAdmin;
        private long _currentUserId;

        /// <summary>
        /// Main constructor.  
        /// </summary>
        /// <remarks>Purposely shouldn't be visible outside this assembly because there should be
        /// one instance of this class for every ServiceAccess object and ServiceAccess has direct access
        /// to the members of this class.</remarks>
        internal AppSettings()
        {
        }

        /// <summary>
        /// The maximum length of a file name allowed by the database.
        /// </summary>
        public int FileNameFieldLength
        {
            get
            {
                return _fileNameFieldLength;
            }
        }

        /// <summary>
        /// The maximum length of a project version comment allowed by the database.
        /// </summary>
        public int ProjectVersionCommentsFieldLength
        {
            get
            {
                return _projectVersionCommentsFieldLength;
            }
        }

        /// <summary>
        /// The maximum length of a project name allowed by the database.
        /// </summary>
        public int ProjectNameFieldLength
        {
            get
            {
                return _projectNameFieldLength;
            }
        }

        /// <summary>
        /// The maximum length of a project description allowed by the database.
        /// </summary>
        public int ProjectDescriptionFieldLength
        {
            get
            {
                return _projectDescriptionFieldLength;
            }
        }

        /// <summary>
        /// The maximum length of an operation name allowed by the database.
        /// </summary>
        public int OperationNameFieldLength
        {
            get
            {
                return _operationNameFieldLength;
            }
        }

        /// <summary>
        /// The maximum length of a connection string name allowed by the database.
        /// </summary>
        public int ConnectionStringNameLength
        {
            get
            {
                return _connectionStringNameLength;
            }
        }

        /// <summary>
        /// The maximum length of a connection string value allowed by the database.
        /// </summary>
        public int ConnectionStringValueLength
        {
            get
            {
                return _connectionStringValueLength;
            }
        }

        /// <summary>
        /// The maximum length of a connection string description allowed by the database.
        /// </summary>
        public int ConnectionStringDescriptionLength
        {
            get
            {
                return _connectionStringDescLength;
            }
        }

        /// <summary>
        /// The maximum length of a configuration item name allowed by the database.
        /// </summary>
        public int ConfigurationItemNameLength
        {
            get
            {
                return _configurationItemNameLength;
            }
        }

        /// <summary>
        /// The maximum length of a configuration item value allowed by the database.
        /// </summary>
        public int ConfigurationItemValueLength
        {
            get
            {
                return _configurationItemValueLength;
            }
        }

        /// <summary>
        /// The maximum length of a configuration item description allowed by the database.
        /// </summary>
        public int ConfigurationItemDescriptionLength
        {
            get
            {
                return _configurationItemDescLength;
            }
        }

        /// <summary>
        /// The maximum length of a variable size property name allowed by the database.
        /// </summary>
        public int ClientDisplayNameLength
        {
            get
            {
                return this._clientDisplayNameLength;
            }
        }

        /// <summary>
        /// The maximum length of a variable size property help text allowed by the database.
        /// </summary>
        public int ClientDisplayHelpTextLength
        {
            get
            {
                return this._clientDisplayHelpTextLength;
            }
        }

        /// <summary>
        /// whether the current user is  (SAPIUserImp.AdministratorRight).
        /// </summary>
        public bool IsUnityAdmin
        {
            get
            {
                return _isUnityAdmin;
            }
            set
            {
                _isUnityAdmin = value;
            }
        }

        /// <summary>
        /// the current user's UserId.
        /// </summary>
        public long CurrentUserId
        {
            get
            {
                return _currentUserId;
            }
            set
            {
                _currentUserId = value;
            }
        }

        /// <summary>
        /// The database reports lengths as long; each is narrowed to int here so callers can
        /// compare them directly with string lengths.
        /// </summary>
        internal void SetLengths(long fileNameLength,
                                long projVerCommentsLength,
                                long projNameLength,
                                long projDescriptionLength,
                                long operationNameLength,
                                long connStrNameLength,
                                long connStrValueLength,
                                long connStrDescLength,
                                long configItemNameLength,
                                long configItemValueLength,
                                long configItemDescLength,
                                long clientDisplayNameLength,
                                long clientDisplayHelpTextLength)
        {
            // checked makes a length above int.MaxValue throw OverflowException instead of
            // wrapping to a negative limit. An exception partway leaves the fields before it
            // updated and those after it unchanged.
            _fileNameFieldLength = checked((int)fileNameLength);
            _projectVersionCommentsFieldLength = checked((int)projVerCommentsLength);
            _projectNameFieldLength = checked((int)projNameLength);
            _projectDescriptionFieldLength = checked((int)projDescriptionLength);
            _operationNameFieldLength = checked((int)operationNameLength);
            _connectionStringNameLength = checked((int)connStrNameLength);
            _connectionStringValueLength = checked((int)connStrValueLength);
            _connectionStringDescLength = checked((int)connStrDescLength);
            _configurationItemNameLength = checked((int)configItemNameLength);
            _configurationItemValueLength = checked((int)configItemValueLength);
            _configurationItemDescLength = checked((int)configItemDescLength);
            _clientDisplayNameLength = checked((int)clientDisplayNameLength);
            _clientDisplayHelpTextLength = checked((int)clientDisplayHelpTextLength);
        }
    }
}

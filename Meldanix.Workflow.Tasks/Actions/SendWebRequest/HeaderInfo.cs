using System;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Tasks.Actions.SendWebRequest
{
    /// <summary>
    /// Class that represents a HeaderInfo.
    /// </summary>
    public class HeaderInfo
    {
        #region Types
        /// <summary>
        /// Defines what the header value maps to
        /// </summary>
        public enum MappingTypeEnum
        {
            /// <summary>
            /// Use the value from a keyword type (index field)
            /// </summary>
            KeywordType = 0,
            /// <summary>
            /// Use a document, folder, or workitem property
            /// </summary>
            Property = 1,
            /// <summary>
            /// Use the value specified in the ConstantValue member variable
            /// </summary>
            ConstantValue = 2,
            // The web request task's names for them.
            Keyword = KeywordType,
            PropertyBag = Property,
            Constant = ConstantValue,
        }

        #endregion
        #region Member variables
        /// <summary>
        /// The name of the http header
        /// </summary>
        private string _name;
        /// <summary>
        /// What the header value maps to
        /// </summary>
        private MappingTypeEnum _mappingType;
        /// <summary>
        /// Indicates whether the header value is mapped to a keyword type
        /// </summary>
        private bool _mappedToKeywordType;
        /// <summary>
        /// Indicates whether the header value is mapped to a property
        /// </summary>
        private bool _mappedToProperty;
        /// <summary>
        /// The keyword type ID to use as the header value (when mapped)
        /// </summary>
        private long _keywordTypeID;
        /// <summary>
        /// The property name to use as the header value (when mapped)
        /// </summary>
        private string _propertyName;
        /// <summary>
        /// The constant value to use as the header value (when mapped)
        /// </summary>
        private string _constantValue;
        /// <summary>
        /// The header value
        /// </summary>
        private string _value;
        /// <summary>
        /// Indicates if task configuration is read-only
        /// </summary>
        private bool _isReadOnly = false;
        #endregion
        #region Constructors and Destructors

        /// <summary>
        /// Construct a new parameter.
        /// </summary>
        public HeaderInfo()
        {
        }

        /// <summary>
        /// Construct a new HeaderInfo.
        /// </summary>
        /// <param name="name">The name of the http header</param>
        /// <param name="mappingType">What the header value maps to</param>
        /// <param name="keywordTypeID">The keyword type ID to use as the header value (when mapped)</param>
        public HeaderInfo(string name, MappingTypeEnum mappingType, long keywordTypeID)
        {
            // Guard args
            Guard.DoNotVerify<string>(name);
            Guard.DoNotVerify<MappingTypeEnum>(mappingType);
            Guard.DoNotVerify<long>(keywordTypeID);

            // Store args
            _name = name;
            // The mapping flags below are derived from mappingType once here; later changes to
            // MappingType do not update them.
            _mappingType = mappingType;
            _keywordTypeID = keywordTypeID;

            // Finish setting up
            _mappedToKeywordType = (mappingType == MappingTypeEnum.KeywordType);
            _mappedToProperty = (mappingType == MappingTypeEnum.Property);
        }

        /// <summary>
        /// Construct a new HeaderInfo.
        /// </summary>
        /// <param name="name">The name of the http header</param>
        /// <param name="mappingType">What the header value maps to</param>
        /// <param name="propertyNameOrConstant">The property name or constant value to use as the header value (when mapped)</param>
        public HeaderInfo(string name, MappingTypeEnum mappingType, string propertyNameOrConstant)
        {
            // Guard args
            Guard.DoNotVerify<string>(name);
            Guard.DoNotVerify<MappingTypeEnum>(mappingType);
            Guard.DoNotVerify<string>(propertyNameOrConstant);

            // Store args
            _name = name;
            _mappingType = mappingType;

            // Finish setting up
            _mappedToKeywordType = false;
            // The keyword type ID is left at 0 by this overload, and MappedToKeywordType is forced
            // false even if mappingType is KeywordType.
            _mappedToProperty = (mappingType == MappingTypeEnum.Property);

            // Every type other than Property, including KeywordType, stores the string as the
            // constant and as the header value.
            if(_mappingType == MappingTypeEnum.Property)
            {
                _propertyName = propertyNameOrConstant;
            }
            else
            {
                _constantValue = propertyNameOrConstant;
                _value = propertyNameOrConstant;
            }
        }

        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the name of the http header.
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                VerifyIsReadWrite();
                _name = value;
            }
        }

        /// <summary>
        /// Gets or sets what the header value maps to.
        /// </summary>
        public MappingTypeEnum MappingType
        {
            get
            {
                return _mappingType;
            }
            set
            {
                VerifyIsReadWrite();
                // Setting this does not recompute MappedToKeywordType or MappedToProperty; callers
                // must keep them consistent.
                _mappingType = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the header value is mapped to a keyword type.
        /// </summary>
        public bool MappedToKeywordType
        {
            get
            {
                return _mappedToKeywordType;
            }
            set
            {
                VerifyIsReadWrite();
                _mappedToKeywordType = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the header value is mapped to a property.
        /// </summary>
        public bool MappedToProperty
        {
            get
            {
                return _mappedToProperty;
            }
            set
            {
                VerifyIsReadWrite();
                _mappedToProperty = value;
            }
        }

        /// <summary>
        /// Gets or sets the keyword type ID to use as the header value (when mapped).
        /// </summary>
        public long KeywordTypeID
        {
            get
            {
                return _keywordTypeID;
            }
            set
            {
                VerifyIsReadWrite();
                _keywordTypeID = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the property to use as the header value (when mapped).
        /// </summary>
        public string PropertyName
        {
            get
            {
                return _propertyName;
            }
            set
            {
                VerifyIsReadWrite();
                _propertyName = value;
            }
        }

        /// <summary>
        /// Gets or sets the constant value to use as the header value (when mapped).
        /// </summary>
        public string ConstantValue
        {
            get
            {
                return _constantValue;
            }
            set
            {
                VerifyIsReadWrite();
                _constantValue = value;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Makes a copy of this class.
        /// </summary>
        /// <returns></returns>
        public HeaderInfo Clone()
        {
            HeaderInfo copy = new HeaderInfo();
            copy._name = _name;
            // Goes through the setter, which is safe because the new copy is never read-only; the
            // copy therefore starts writable even when this one is read-only.
            copy.MappingType = _mappingType;
            copy._mappedToKeywordType = _mappedToKeywordType;
            copy._mappedToProperty = _mappedToProperty;
            copy._keywordTypeID = _keywordTypeID;
            copy._propertyName = _propertyName;
            // _value is not copied, so a clone made from the constant-value constructor loses it.
            copy._constantValue = _constantValue;
            return copy;
        }

        /// <summary>
        /// Makes the configuration read-only.
        /// </summary>
        public void MakeReadOnly()
        {
            // There is no way back to writable; use Clone to get an editable copy.
            _isReadOnly = true;
        }

        /// <summary>
        /// Verifies the configuration is not read-only.
        /// </summary>
        protected void VerifyIsReadWrite()
        {
            // Every property setter calls this, so changes after MakeReadOnly throw while reads
            // keep working.
            if (_isReadOnly)
            {
                throw new Exception("Task configuration is read only");
            }
        }
        #endregion

    }
}

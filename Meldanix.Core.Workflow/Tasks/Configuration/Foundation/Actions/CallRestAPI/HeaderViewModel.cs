using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks.Actions.CallRestAPI;
using System;
using System.ComponentModel;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CallRestAPI
{
    /// <summary>
    /// Holds one request or response header and where its value comes from: an index value, a
    /// stored property, or fixed text.
    /// </summary>
    public class HeaderViewModel : INotifyPropertyChanged
    {
        private readonly IRepository _repository;
        /// <summary>
        /// Callback supplied by the owner to write the header list back into the step
        /// configuration; the MapTo methods call it after every change.
        /// </summary>
        private readonly Action _fnUpdateTaskConfiguration;
        private string _name;
        private MappingType _mappingType = MappingType.Keyword;
        private long _keywordTypeID;
        private string _propertyName = string.Empty;
        private string _constantValue = string.Empty;

        public HeaderViewModel(ConfigurationViewModel taskViewModel, IRepository repository, Action fnUpdateTaskConfiguration)
        {
            TaskViewModel = taskViewModel;
            _repository = repository;
            _fnUpdateTaskConfiguration = fnUpdateTaskConfiguration;
        }

        /// <summary>
        /// Gets the TaskViewModel backing this HeaderViewModel.
        /// </summary>
        internal ConfigurationViewModel TaskViewModel { get; set; }

        /// <summary>
        /// Gets the Name of the Http.Request.Header or Http.Response.Header.
        /// </summary>
        public string Name
        {
            get => _name;
            set
            {
                // Names are trimmed so stray spaces typed by the user are not kept; null stays
                // null.
                _name = value?.Trim();
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Name"));
            }
        }

        /// <summary>
        /// Gets the MappingType of this HeaderViewModel, determining if this header is mapped to a Keyword, Property, or set to Constant.
        /// </summary>
        public MappingType MappingType
        {
            get => _mappingType;
            set
            {
                _mappingType = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("MappingType"));
                // MappingTypeDisplayString is computed from the mapping type, so bindings must be
                // told it changed too.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("MappingTypeDisplayString"));
            }
        }

        /// <summary>
        /// Gets the KeywordTypeID that this header is mapped to.
        /// </summary>
        public long KeywordTypeID
        {
            get => _keywordTypeID;
            set
            {
                _keywordTypeID = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("KeywordTypeID"));
                // The displayed value depends on the mapped id, so the display binding is
                // refreshed whenever the id changes.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ValueDisplayStringAsync"));
            }
        }

        /// <summary>
        /// Gets the PropertyName that this header is mapped to.
        /// </summary>
        public string PropertyName
        {
            get => _propertyName;
            set
            {
                _propertyName = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("PropertyName"));
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ValueDisplayStringAsync"));
            }
        }

        /// <summary>
        /// gets the user entered value that should be entered for this header.
        /// </summary>
        public string ConstantValue
        {
            get => _constantValue;
            set
            {
                // Fixed text is trimmed like the name; a null value stays null.
                _constantValue = value?.Trim();
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ConstantValue"));
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ValueDisplayStringAsync"));
            }
        }

        public string MappingTypeDisplayString
        {
            get
            {
                switch (_mappingType)
                {
                    case MappingType.Keyword:
                        return Strings.GetString("STR_OS_KEYWORD");
                    case MappingType.Property:
                        return Strings.GetString("STR_OS_PROPERTY");
                    case MappingType.Constant:
                        return Strings.GetString("STR_OS_CONSTANT_VALUE");
                    default:
                        // Any mapping type other than the three handled here shows as blank text.
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// Each read starts a fresh lookup, so raising a change for this property makes the view
        /// fetch the current display value again.
        /// </summary>
        public NotifyTaskCompletion<string> ValueDisplayStringAsync
        {
            get => new NotifyTaskCompletion<string>( GetValueDisplayStringAsync() );
        }

        /// <summary>
        /// For a keyword mapping, returns the keyword type's display name, or empty text when the
        /// id is not found in the repository.
        /// </summary>
        public async Task<string> GetValueDisplayStringAsync()
        {
            switch (_mappingType)
            {
                case MappingType.Keyword:
                    IRepositoryItem keyword = await _repository.TryGetRepositoryItemAsync<IRepositoryItem>( new ItemID( RepositoryItemType.KeywordType, _keywordTypeID) );
                    if (keyword != null)
                    {
                        return await keyword.GetDisplayNameAsync();
                    }
                    break;
                case MappingType.Property:
                    return _propertyName;
                case MappingType.Constant:
                    return _constantValue;
            }
            return string.Empty;
        }

        /// <summary>
        /// Map this header to a keyword.
        /// </summary>
        public void MapToKeyword( long keywordTypeID )
        {
            // The mapping type is set before the id so the configuration written back holds a
            // matching type and value.
            MappingType = MappingType.Keyword;
            KeywordTypeID = keywordTypeID;

            //write the header information back to the TaskConfiguration
            _fnUpdateTaskConfiguration();
        }

        /// <summary>
        /// Map this header to a property.
        /// </summary>
        public void MapToProperty( string propertyName )
        {
            MappingType = MappingType.Property;
            PropertyName = propertyName;

            //write the header information back to the TaskConfiguration
            _fnUpdateTaskConfiguration();
        }

        /// <summary>
        /// Map this header to a constant value.
        /// </summary>
        public void MapToConstantValue(string constantValue)
        {
            MappingType = MappingType.Constant;
            ConstantValue = constantValue;

            //write the header information back to the TaskConfiguration
            _fnUpdateTaskConfiguration();
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}

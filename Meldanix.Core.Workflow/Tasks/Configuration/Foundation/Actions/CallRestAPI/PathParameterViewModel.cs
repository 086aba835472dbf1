using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Workflow.Tasks.Actions.CallRestAPI;
using System;
using System.ComponentModel;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CallRestAPI
{
    /// <summary>
    /// One path parameter of the request and its mapping; unlike headers, it has no fixed-text
    /// option and can be cleared.
    /// </summary>
    public class PathParameterViewModel : INotifyPropertyChanged
    {
        private readonly ConfigurationViewModel _taskViewModel;
        private readonly IRepository _repository;
        private MappingType _mappingType;
        private long _keywordTypeID;
        private string _propertyName;

        public PathParameterViewModel(ConfigurationViewModel taskViewModel, IRepository repository, string name)
        {
            _taskViewModel = taskViewModel;
            _repository = repository;
            Name = name;
        }

        /// <summary>
        /// Gets the Name of the PathParameter.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets the MappingType of this PathParameterViewModel, determining if this path parameter is mapped to a Keyword, Property, or neither.
        /// </summary>
        public MappingType MappingType
        {
            get => _mappingType;
            // The setters are private so mappings change only through the methods below, each of
            // which writes the change back.
            private set
            {
                _mappingType = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("MappingType"));
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("MappingTypeDisplayString"));
            }
        }

        /// <summary>
        /// Gets the KeywordTypeID that this path parameter is mapped to.
        /// </summary>
        public long KeywordTypeID
        {
            get => _keywordTypeID;
            private set
            {
                _keywordTypeID = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("KeywordTypeID"));
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ValueDisplayStringAsync"));
            }
        }

        /// <summary>
        /// Gets the PropertyName that this path parameter is mapped to.
        /// </summary>
        public string PropertyName
        {
            get => _propertyName;
            private set
            {
                _propertyName = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("PropertyName"));
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ValueDisplayStringAsync"));
            }
        }

        /// <summary>
        /// MappingType.None and any other value show as blank text.
        /// </summary>
        public string MappingTypeDisplayString
        {
            get
            {
                switch (_mappingType)
                {
                    case MappingType.Keyword:
                        return Localization.Strings.GetString("STR_OS_KEYWORD");
                    case MappingType.Property:
                        return Localization.Strings.GetString("STR_OS_PROPERTY");
                    default:
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// Each read builds a new lookup wrapper, so a change for this property causes the display
        /// value to be fetched again.
        /// </summary>
        public NotifyTaskCompletion<string> ValueDisplayStringAsync
        {
            get
            {
                switch (_mappingType)
                {
                    case MappingType.Keyword:
                        return new NotifyTaskCompletion<string>( GetDisplayNameForKeywordTypeID(_repository, _keywordTypeID) );
                    case MappingType.Property:
                        return new NotifyTaskCompletion<string>( _propertyName );
                    default:
                        return new NotifyTaskCompletion<string>( string.Empty );
                }
            }
        }

        /// <summary>
        /// Returns empty text when the keyword type id is not found in the repository, for example
        /// after it was removed.
        /// </summary>
        public static async Task<string> GetDisplayNameForKeywordTypeID(IRepository repository, long keywordTypeID)
        {
            IRepositoryItem keyword = await repository.TryGetRepositoryItemAsync<IRepositoryItem>(new ItemID(RepositoryItemType.KeywordType, keywordTypeID) );
            if (keyword != null)
            {
                return await keyword.GetDisplayNameAsync();
            }
            return string.Empty;
        }

        /// <summary>
        /// Clear this path parameter's mapping to either keyword or property.
        /// </summary>
        public void ClearMapping()
        {
            // Resets all three values so no stale id or name remains after clearing; 0 is used as
            // the id for no keyword.
            MappingType = MappingType.None;
            KeywordTypeID = 0;
            PropertyName = string.Empty;

            //write the PathParameter information back to the TaskConfiguration
            _taskViewModel.PathParametersVM2TaskConfiguration();
        }

        /// <summary>
        /// Map this path parameter to a keyword.
        /// </summary>
        public void MapToKeyword( long keywordTypeID )
        {
            // Only the type and id change; a property name set earlier stays but is ignored while
            // the type is Keyword.
            MappingType = MappingType.Keyword;
            KeywordTypeID = keywordTypeID;

            //write the PathParameter information back to the TaskConfiguration
            _taskViewModel.PathParametersVM2TaskConfiguration();
        }

        /// <summary>
        /// Map this path parameter to a property.
        /// </summary>
        public void MapToProperty( string propertyName )
        {
            // The keyword id set earlier stays but is ignored while the type is Property.
            MappingType = MappingType.Property;
            PropertyName = propertyName;

            //write the PathParameter information back to the TaskConfiguration
            _taskViewModel.PathParametersVM2TaskConfiguration();
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}

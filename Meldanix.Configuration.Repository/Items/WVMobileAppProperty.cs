using System.ComponentModel;
using FenteLor;
using Meldanix.WorkView;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Class that represents the Mobile Application Property
    /// </summary>
    public class WVMobileAppProperty : INotifyPropertyChanged
    {
        /// <summary>
        /// All property values are read from and written to this row directly, with no copy, so
        /// changes made here show up in the row itself.
        /// </summary>
        private readonly rmmobileappprop _dataObject;
        private readonly Repository _repository;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="repository">The repository from which to load the properties</param>
        /// <param name="dbObject">The database object that represents mobile properties</param>
        public WVMobileAppProperty( Repository repository, rmmobileappprop dbObject )
        {
            _repository = repository;
            _dataObject = dbObject;
        }

        #region Properties

        /// <summary>
        /// The repository object
        /// </summary>
        public Repository Repository
        {
            get { return _repository; }
        }

        /// <summary>
        /// The Mobile App Property database object holding values
        /// </summary>
        internal rmmobileappprop dataObject
        {
            get { return _dataObject; }
        }

        /// <summary>
        /// The property Database ID
        /// </summary>
        public long ID
        {
            get { return dataObject.mobileapppropid; }
            // Setters raise PropertyChanged every time, even when the value did not change.
            set
            {
                dataObject.mobileapppropid = value;
                OnPropertyChanged( "ID" );
            }
        }

        /// <summary>
        /// The MobileApp database ID that this property belongs to
        /// </summary>
        public long MobileAppID
        {
            get { return dataObject.mobileappid; }
            set
            {
                dataObject.mobileappid = value;
                OnPropertyChanged( "MobileAppID" );
            }
        }

        /// <summary>
        /// The Application Properties Object Type
        /// </summary>
        public MobileAppProperty AppPropertyType
        {
            // The stored long is cast to the enum without a range check. An undefined value comes
            // back as an unnamed enum value.
            get { return ( MobileAppProperty )dataObject.mobileappproperty; }
            set
            {
                dataObject.mobileappproperty = ( long )value;
                OnPropertyChanged( "AppPropertyType" );
            }
        }

        /// <summary>
        /// The property value
        /// </summary>
        public string AppPropertyValue
        {
            get { return dataObject.value; }
            set
            {
                dataObject.value = value;
                OnPropertyChanged( "AppPropertyValue" );
            }
        }
        #endregion


        #region Implementation of INotifyPropertyChanged

        public event PropertyChangedEventHandler? PropertyChanged;
        protected void OnPropertyChanged( string propertyName )
        {
            // The handler is read twice. If a handler is removed between the check and the call,
            // the call can see null.
            if( PropertyChanged != null )
            {
                PropertyChanged( this, new PropertyChangedEventArgs( propertyName ) );
            }
        }

        #endregion
    }
}

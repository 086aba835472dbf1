using System;

using Meldanix.Common.Core.Repository;
using Meldanix.Public;

using Meldanix.Types;

namespace Meldanix.Configuration.Repository
{
    /// <summary>
    /// Class to store last modified info for components
    /// </summary>
    public class RepositoryItemLastModifiedInfo
    {
        #region Private Fields

        private RepositoryItemType _itemType;
        private long _id;

        private bool _createdInfoValid;
        private DateTime _createdDateTime;
        private long _createdUserId;

        private bool _lastModifiedValid;
        private DateTime _lastModifiedDateTime;
        private long _lastModifiedUserId;

        #endregion
        #region Constructors

        /// <summary>
        /// Initializes an instance of the <see cref="RepositoryItemLastModifiedInfo"/> class
        /// with the given <see cref="RepositoryItemType"/> and id.
        /// </summary>
        /// <param name="itemType">Type of the item.</param>
        /// <param name="id">The id of the <see cref="RepositoryItem"/>.</param>
        public RepositoryItemLastModifiedInfo(RepositoryItemType itemType, long id)
        {
            _itemType = itemType;
            _id = id;
        }

        /// <summary>
        /// Initializes an instance of the <see cref="RepositoryItemLastModifiedInfo"/> class
        /// with the given <see cref="RepositoryItemType"/> and id.
        /// </summary>
        /// <param name="itemType">Type of the item.</param>
        /// <param name="element">The <see cref="Element"/> with information about this component's last modification.</param>
        public RepositoryItemLastModifiedInfo(RepositoryItemType itemType, Element element)
        {
            _itemType = itemType;
            _id = Convert.ToInt64(element["ID"]);

            // Created info is taken only when both the date and the user are present; if either is
            // missing, IsCreatedValid stays false.
            if (element.ContainsProperty("CreatedDateTime")
                && element.ContainsProperty("CreatedUserID"))
            {
                _createdInfoValid = true;
                // Stored as an epoch number and converted back here, so reading must use the same
                // utility as ToElement.
                _createdDateTime = Utility.EpochToDateTime(Convert.ToInt64(element["CreatedDateTime"]));
                _createdUserId = Convert.ToInt64(element["CreatedUserID"]);
            }

            // The same rule applies to the modified pair: one key without the other leaves the
            // last-modified info invalid.
            if (element.ContainsProperty("ModifiedDateTime")
                && element.ContainsProperty("ModifiedUserID"))
            {
                _lastModifiedValid = true;
                _lastModifiedDateTime = Utility.EpochToDateTime(Convert.ToInt64(element["ModifiedDateTime"]));
                _lastModifiedUserId = Convert.ToInt64(element["ModifiedUserID"]);
            }
        }
        #endregion
        #region Public Properties

        /// <summary>
        /// Gets the type of this item
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        public RepositoryItemType Type
        {
            get
            {
                return _itemType;
            }
        }

        /// <summary>
        /// Gets the ID of this item
        /// </summary>
        /// <value>
        /// The ID.
        /// </value>
        public long ID
        {
            get
            {
                return _id;
            }
        }

        #region Created Info

        /// <summary>
        /// Determines if creator info is valid
        /// </summary>
        /// <value>
        /// <c>true</c> if created info valid; otherwise, <c>false</c>.
        /// </value>
        public bool IsCreatedValid
        {
            get { return _createdInfoValid; }
        }

        /// <summary>
        /// Gets the created date time.
        /// </summary>
        /// <value>
        /// The created date time.
        /// </value>
        public DateTime CreatedDateTime
        {
            // Holds default(DateTime) while IsCreatedValid is false, so check that flag first.
            get { return _createdDateTime; }
        }

        /// <summary>
        /// Gets the created user ID.
        /// </summary>
        /// <value>
        /// The created user ID.
        /// </value>
        public long CreatedUserID
        {
            get { return _createdUserId; }
        }

        #endregion
        #region Last Modified Info

        /// <summary>
        /// Determines if last modified info is valid
        /// </summary>
        /// <value>
        /// <c>true</c> if [is last modified valid]; otherwise, <c>false</c>.
        /// </value>
        public bool IsLastModifiedValid
        {
            get { return _lastModifiedValid; }
        }

        /// <summary>
        /// Gets the last modified date time.
        /// </summary>
        /// <value>
        /// The last modified date time.
        /// </value>
        public DateTime LastModifiedDateTime
        {
            // Holds default(DateTime) while IsLastModifiedValid is false.
            get { return _lastModifiedDateTime; }
        }

        /// <summary>
        /// Gets the last modified user ID.
        /// </summary>
        /// <value>
        /// The last modified user ID.
        /// </value>
        public long LastModifiedUserID
        {
            get { return _lastModifiedUserId; }
        }

        /// <summary>
        /// Sets the created info.
        /// </summary>
        /// <param name="dateTime">The date time.</param>
        /// <param name="userId">The user identifier.</param>
        public void SetCreatedInfo(DateTime dateTime, long userId)
        {
            _createdInfoValid = true;
            _createdDateTime = dateTime;
            _createdUserId = userId;
        }

        /// <summary>
        /// Sets the last modified info.
        /// </summary>
        /// <param name="dateTime">The date time.</param>
        /// <param name="userId">The user identifier.</param>
        public void SetLastModifiedInfo(DateTime dateTime, long userId)
        {
            _lastModifiedValid = true;
            _lastModifiedDateTime = dateTime;
            _lastModifiedUserId = userId;
        }
        #endregion
        #endregion
        #region Public Methods

        /// <summary>
        /// Converts this instance to element.
        /// </summary>
        /// <returns>
        /// Convert the state of this component's last modified info to an <see cref="Element"/>.
        /// </returns>
        public Element ToElement()
        {
            Element element = new Element();

            element["ID"] = _id;

            // Invalid info is left out rather than written as defaults, so reading it back keeps
            // the flags false.
            if (_createdInfoValid)
            {
                element["CreatedDateTime"] = Utility.DateTimeToEpoch(_createdDateTime);
                element["CreatedUserID"] = _createdUserId;
            }

            if (_lastModifiedValid)
            {
                element["ModifiedDateTime"] = Utility.DateTimeToEpoch(_lastModifiedDateTime);
                element["ModifiedUserID"] = _lastModifiedUserId;
            }

            return element;
        }
        #endregion
    }
}

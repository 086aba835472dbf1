/*
 * Event data for a completed save, carrying the repository and the new items that the save stored.
 */
using System;
using System.Collections.Generic;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.Events
{
    public class RepositorySavedEventArgs : EventArgs
    {
        #region Instance Fields

        private IEnumerable<RepositoryItem> _newRepositoryItemsSaved;
        private Repository _repository;
        #endregion

        public RepositorySavedEventArgs(Repository repository, IEnumerable<RepositoryItem> newRepositoryItemsSaved)
        {
            _newRepositoryItemsSaved = newRepositoryItemsSaved;
            _repository = repository;

            // A null list is swapped for an empty array, so handlers can always enumerate
            // NewRepositoryItemsSaved. A non-null list is kept as the same reference, so later
            // changes to it show through.
            if (_newRepositoryItemsSaved == null)
            {
                _newRepositoryItemsSaved = new RepositoryItem[0];
            }
        }

        public Repository Repository
        {
            get
            {
                return _repository;
            }
        }

        public IEnumerable<RepositoryItem> NewRepositoryItemsSaved
        {
            get
            {
                return _newRepositoryItemsSaved;
            }
        }
    }
}

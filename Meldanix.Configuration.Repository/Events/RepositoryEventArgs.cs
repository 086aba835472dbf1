/*
 * Event data carrying only the repository an event concerns, stored at construction and exposed
 * through a getter with no setter.
 */
using System;


namespace Meldanix.Configuration.Repository.Events
{
    public class RepositoryEventArgs: EventArgs
    {
        #region Instance Variables

        private Repository _repository;

        #endregion

        #region Constructor

        public RepositoryEventArgs(Repository repository)
        {
            _repository = repository;
        }

        #endregion

        #region Properties

        public Repository Repository
        {
            get
            {
                return _repository;
            }
        }

        #endregion
    }
}

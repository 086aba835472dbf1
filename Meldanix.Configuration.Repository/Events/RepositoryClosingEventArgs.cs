/*
 * Cancelable event data raised with the repository that is closing; a handler sets Cancel to true
 * to ask that the close be stopped.
 */
using System.ComponentModel;


namespace Meldanix.Configuration.Repository.Events
{
    public class RepositoryClosingEventArgs : CancelEventArgs
    {
        #region Constructor

        public RepositoryClosingEventArgs(Repository repository)
        {
            this.Repository = repository;
        }

        /// <summary>
        /// Lets the caller start with Cancel already set; the other constructor leaves it false.
        /// </summary>
        public RepositoryClosingEventArgs(Repository repository, bool cancel)
            : base(cancel)
        {
            this.Repository = repository;
        }

        #endregion

        public Repository Repository
        {
            get;
            private set;
        }
    }
}

/*
 * Progress data for a repository operation: the repository, its current status, and a position
 * given as Current out of Total.
 */
using System;


namespace Meldanix.Configuration.Repository.Events
{
    public class RepositoryStatusEventArgs : EventArgs
    {
        #region Instance Fields

        private Repository _repository;
        private RepositoryStatus _status;
        private long _current;
        private long _total;

        #endregion

        /// <summary>
        /// The counts are stored unchecked, so Current may exceed Total and Total may be zero. A
        /// handler turning 25 of 100 into 25 percent must guard the zero case itself.
        /// </summary>
        public RepositoryStatusEventArgs(Repository repository, RepositoryStatus status, long current, long total)
        {
            _repository = repository;
            _status = status;
            _current = current;
            _total = total;
        }

        public Repository Repository
        {
            get
            {
                return _repository;
            }
        }

        public RepositoryStatus CurrentStatus
        {
            get
            {
                return _status;
            }
        }

        public long Current
        {
            get
            {
                return _current;
            }
        }

        public long Total
        {
            get
            {
                return _total;
            }
        }
    }
}

using System;
using System.Collections.Generic;
using Meldanix.Data.Legacy;
using Meldanix.Core.Data;

namespace Meldanix.Core
{
    /// <summary>
    /// Provides a Query against the Notes collection
    /// </summary>
    internal class NoteQuery : ICoreSessionState
    {
        List<Int64> _documentIDList = new List<Int64>();
        bool _secure = true;
        Session _session;

        /// <summary>
        /// Initializes a new instance of the <see cref="NoteQuery"/> class.
        /// </summary>
        /// <param name="session">The session.</param>
        public NoteQuery(Session session)
        {
            _session = session;
        }

        /// <summary>
        /// Adds the document to be queried.
        /// </summary>
        /// <param name="doc">The doc.</param>
        public void AddDocument(Document doc)
        {
            _documentIDList.Add(doc.ID);
        }

        /// <summary>
        /// Executes this instance.
        /// </summary>
        public NoteResults Execute()
        {
            // An empty document list is rejected here, before any data access happens.
            if (_documentIDList.Count == 0)
            {
                throw new InvalidOperationException("No documents have been specified for the note query.");
            }

            // Service accounts always run unsecured, overriding any value set through Secure for
            // this run only.
            bool secure = _secure;
            if (_session.User.Settings.ServiceAccount)
            {
                secure = false;
            }

            NoteDataAccess accessor = new NoteDataAccess(_session);
            return accessor.GetNoteResults(_documentIDList, secure);
        }

        /// <summary>
        /// Gets or sets whether the call is secured or not.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if secured; otherwise, <c>false</c>.
        /// </value>
        public bool Secure
        {
            set { _secure = value; }
            get { return _secure; }
        }

        #region ISessionState Members

        public object SessionObject
        {
            // A value that is not a Session sets the session to null because of the as cast. A
            // null session then fails in Execute when its user is read.
            set { _session = value as Session; }
            get { return _session; }
        }

        /// <summary>
        /// Gets or sets the session Object.
        /// </summary>
        /// <value>The session Object.</value>
        public Session Session
        {
            set { _session = value; }
            get { return _session; }
        }


        #endregion
    }
}

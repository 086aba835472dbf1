/*
 * Event data pairing an EIS messaging project with a messaging type. Both are set once in the
 * constructor and read through properties named after their types.
 */
using System;

namespace Meldanix.Configuration.Repository.Events
{
    using Meldanix.Configuration.Repository.Items;

    public class MessageTypeEventArgs : EventArgs
    {
        #region Instance Fields

        private EISMessagingProject _messagingProject;
        private EISMessagingType _messagingType;

        #endregion

        /// <summary>
        /// Arguments are stored as given, with no null check.
        /// </summary>
        public MessageTypeEventArgs(EISMessagingProject messagingProject, EISMessagingType messagingType)
        {
            _messagingProject = messagingProject;
            _messagingType = messagingType;
        }

        public EISMessagingProject EISMessagingProject
        {
            get
            {
                return _messagingProject;
            }
        }

        public EISMessagingType EISMessagingType
        {
            get
            {
                return _messagingType;
            }
        }
    }
}

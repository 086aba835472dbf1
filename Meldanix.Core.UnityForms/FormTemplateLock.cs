namespace Meldanix.Core.UnityForms
{
    using System;
    using Meldanix.Common.Core;

    /// <summary>
    /// Form Template Locks
    /// </summary>
    public class FormTemplateLock : ILockable
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="FormTemplateLock" /> class.
        /// </summary>
        /// <param name="formId">The form Id.</param>
        public FormTemplateLock(long formId)
        {
            // The form id is the lock key, so each form template is locked on its own.
            LockKeyID = formId;
        }
        #endregion

        #region public members
        /// <summary>
        /// Represents the model used to describe a lock key type.
        /// </summary>
        public long LockKeyID
        {
            get;
        }

        /// <summary>
        /// Represents the model used to describe a lock type.
        /// </summary>
        public LockType LockType
        {
            get { return LockType.UnityFormsDesigner; }
        }

        /// <summary>
        /// Represents the model used to describe a lock time.
        /// </summary>
        public DateTime LockTime
        {
            // Returns a new time on every read, not the time the lock was taken.
            get { return DateTime.Now; }
        }
        #endregion
    }
}

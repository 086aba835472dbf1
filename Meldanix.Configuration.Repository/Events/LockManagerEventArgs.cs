/*
 * Event data carrying one lockable item, stored at construction and exposed read-only through
 * Item.
 */
using System;

using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository.Items.Interfaces;

namespace Meldanix.Configuration.Repository.Events
{
    public class LockManagerEventArgs : EventArgs
    {
        #region Instance Variables

        /// <summary>
        /// Declared with the full namespace, which names the same ILockable interface that the
        /// using directive imports and that the constructor takes.
        /// </summary>
        private Meldanix.Configuration.Repository.Items.Interfaces.ILockable _item;

        #endregion

        #region Constructor

        public LockManagerEventArgs(ILockable item)
        {
            _item = item;
        }

        #endregion

        #region Properties

        public Meldanix.Configuration.Repository.Items.Interfaces.ILockable Item
        {
            get
            {
                return _item;
            }
        }

        #endregion
    }
}

/*
 * Holds a user group's rights as a 64-bit bit mask and raises PropertyChanged when the mask
 * changes. The generic subclass lets callers work with those rights as an enum type T: it converts
 * T to long on the way in and parses the long back into T on the way out. Rights can only be
 * changed through the internal InternalSetRights overloads, so a PropertyChanged for "Rights"
 * follows every real change.
 */
using System;
using System.ComponentModel;
using Meldanix.Common;

namespace Meldanix.Configuration.Repository.Items.Helpers
{
    public class UserGroupWithRights : INotifyPropertyChanged
    {
        private UserGroup _userGroup;
        /// <summary>
        /// Raw bit mask, shared by both classes; the generic subclass stores nothing of its own.
        /// </summary>
        private long _rights;
        private RepositoryItem _parentItem;

        public UserGroupWithRights(UserGroup userGroup, long rights, RepositoryItem parentItem)
        {
            _userGroup = userGroup;
            _rights = rights;
            _parentItem = parentItem;
        }

        public UserGroup UserGroup { get { return _userGroup; } }

        public long Rights { get { return _rights; } }

        public bool HasRight(long flag)
        {
            return FlagUtility.IsFlagSet(_rights, flag);
        }

        /// <summary>
        /// Raises PropertyChanged only on a real change, so setting the same mask twice raises
        /// nothing.
        /// </summary>
        internal void InternalSetRights(long rights)
        {
            if (_rights != rights)
            {
                _rights = rights;
                OnPropertyChanged("Rights");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    public class UserGroupWithRights<T> : UserGroupWithRights
        where T : struct, IConvertible
    {
        public UserGroupWithRights(UserGroup userGroup, T rights, RepositoryItem parentItem)
            : base(userGroup, (long)Convert.ChangeType(rights, typeof(long)), parentItem)
        {
        }

        public new T Rights
        {
            get
            {
                T value;
                // Formats the long as a decimal string and parses it back into T; Enum.TryParse
                // accepts numeric text, so 5L gives the T value 5 even when no member is named 5.
                if (Enum.TryParse(Convert.ToString(base.Rights), out value))
                {
                    return value;
                }
                
                throw new InvalidOperationException();
            }
        }

        public bool HasRight(T flag)
        {
            return FlagUtility.IsFlagSet(Rights, flag);
        }

        internal void InternalSetRights(T rights)
        {
            long rightsLong = (long)Convert.ChangeType(rights, typeof(long));
            // Passes the mask to the base class, which raises "Rights" only if the value changed.
            base.InternalSetRights(rightsLong);
        }
    }
}

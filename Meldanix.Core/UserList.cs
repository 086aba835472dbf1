//----------------------
//     UserList
//----------------------

using Meldanix.Data.Legacy;
using Meldanix.Types;
using Meldanix.Types.Emit;

namespace Meldanix.Core
{
    /// <summary>
    /// Typed list of User objects that also builds and keeps one filtered view of the users who are
    /// not deleted.
    /// </summary>
    public class UserList : DataObjectList<User>
    {
        public UserList()
        {
        }

        public UserList(int count) : base(count)
        {
        }
        /// <summary>
        /// The filtered list is built on the first call and then reused, so the first call's
        /// includeServiceAccounts decides its contents. Later calls return that same list whatever
        /// they pass, and users added to this list afterwards do not appear in it.
        /// </summary>
        public virtual UserList ActiveUsers(bool includeServiceAccounts)
        {
            if (_activeUsers is null)
            {
                _activeUsers = new UserList();
                for (int i = 0; i < Count; i++)
                {
                    User l_user = this[i];
                    // Users with the DeletedUser setting are left out in every case.
                    if (User.UserSettings.IsSet(l_user.dataObject, User.UserSetting.DeletedUser) == false)
                    {
                        // Service accounts are kept only when the caller asks for them; every
                        // other user who is not deleted is kept.
                        if ((includeServiceAccounts) || !User.UserSettings.IsSet(l_user.dataObject, User.UserSetting.ServiceAccount))
                        {
                            _activeUsers.Add(l_user);
                        }
                    }
                }
            }

            return _activeUsers;
        }

        public ElementList ToElementList()
        {
            // The element builder registered for User turns the whole list, deleted users
            // included, into an ElementList.
            return ElementBuilderFactory.GetElementBuilder<User>().CreateElementList(this);
        }
        /// <summary>
        /// Null until ActiveUsers first runs; it is never reset after that.
        /// </summary>
        private UserList _activeUsers;
    }
}

// Stand-in for RFCOMAPILib.FaxServerClass, the RightFax COM API's server object. No RightFax server
// runs here: the server named in ServerName is a folder on this machine. Each subfolder is a user
// (its name the user ID and user name; a file named "group" in it holds the ID of its group, if
// any), and each .tif file in a user's folder is a fax received for that user (see FolderFax).
// No sign-in is checked: the user ID and password are kept as given.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace RFCOMAPILib
{
    public class FaxServerClass : FaxServer
    {
        public CommunicationProtocolType Protocol { get; set; }
        public string ServerName { get; set; }
        public string AuthorizationUserID { get; set; }
        public string AuthorizationUserPassword { get; set; }
        public BoolType UseNTAuthentication { get; set; }
        public BoolType ADSIEnabled { get; set; }

        public User AuthorizationUser { get { throw new NotSupportedException("The folder fax server has no user accounts."); } }
        public BillingCodes BillingCodes { get { throw new NotSupportedException("The folder fax server has no billing codes."); } }
        public CoverSheets CoverSheets { get { throw new NotSupportedException("The folder fax server has no cover sheets."); } }

        /// <summary>The users, one for each subfolder of the server folder, in name order.</summary>
        public Users Users
        {
            get { return new FolderList<User>(UserFolders().Select(folder => (User)new FolderUser(folder))); }
        }

        /// <summary>The groups that the users name in their group files.</summary>
        public Groups Groups
        {
            get
            {
                List<FolderUser> users = UserFolders().Select(folder => new FolderUser(folder)).ToList();
                return new FolderList<Group>(users.Select(u => u.MemberOfGroupID).Where(id => id.Length > 0)
                    .Distinct(StringComparer.OrdinalIgnoreCase)
                    .Select(id => (Group)new FolderGroup(id, users)));
            }
        }

        public IndexedProperty<object, Fax> Fax
        {
            get { return new Lookup<object, Fax>(FindFax); }
        }

        public IndexedProperty<string, Group> Group
        {
            get { return new Lookup<string, Group>(FindGroup); }
        }

        public IndexedProperty<string, User> User
        {
            get { return new Lookup<string, User>(FindUser); }
        }

        public void OpenServer()
        {
            ServerFolder();
        }

        /// <summary>The folder server keeps nothing open, so there is nothing to close.</summary>
        public void CloseServer()
        {
        }

        private string ServerFolder()
        {
            if (string.IsNullOrEmpty(ServerName) || !Directory.Exists(ServerName))
            {
                throw new InvalidOperationException(string.Format("The fax server '{0}' cannot be reached: no such folder.", ServerName));
            }
            return ServerName;
        }

        private IEnumerable<string> UserFolders()
        {
            return Directory.GetDirectories(ServerFolder()).OrderBy(folder => folder, StringComparer.Ordinal);
        }

        private User FindUser(string id)
        {
            string folder = Path.Combine(ServerFolder(), id ?? string.Empty);
            if (string.IsNullOrEmpty(id) || !Directory.Exists(folder))
            {
                throw new ArgumentException(string.Format("No fax user '{0}'.", id));
            }
            return new FolderUser(folder);
        }

        private Group FindGroup(string id)
        {
            Group group = ((IEnumerable<object>)Groups).Cast<Group>().FirstOrDefault(g => string.Equals(g.ID, id, StringComparison.OrdinalIgnoreCase));
            if (group == null)
            {
                throw new ArgumentException(string.Format("No fax group '{0}'.", id));
            }
            return group;
        }

        /// <summary>The fax of a handle (a number, or its text) among all users' faxes.</summary>
        private Fax FindFax(object handle)
        {
            long wanted = Convert.ToInt64(handle);
            foreach (string folder in UserFolders())
            {
                foreach (FolderFax fax in new FolderUser(folder).FaxList())
                {
                    if ((long)fax.Handle == wanted)
                    {
                        return fax;
                    }
                }
            }
            throw new ArgumentException(string.Format("No fax with handle {0}.", handle));
        }

        private sealed class Lookup<TArgument, TValue> : IndexedProperty<TArgument, TValue>
        {
            private readonly Func<TArgument, TValue> _find;

            public Lookup(Func<TArgument, TValue> find)
            {
                _find = find;
            }

            public TValue this[TArgument argument]
            {
                get { return _find(argument); }
            }
        }
    }
}

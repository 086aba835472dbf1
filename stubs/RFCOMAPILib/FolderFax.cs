// Stand-in for RightFax's users, groups, faxes and attachments (RightFax COM API), read from the
// folders of the folder fax server (see FaxServerClass). A fax is a .tif file in a user's folder:
// its file time is the fax's date, its handle a number made from its path below the server
// folder, and its generic flag 1 a file beside it named after it with ".flag1" added.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;

namespace RFCOMAPILib
{
    /// <summary>The users, groups or faxes of a folder, as the COM API's collections enumerate them.</summary>
    internal sealed class FolderList<T> : Users, Groups, Faxes, IEnumerable<object>
    {
        private readonly List<T> _items;

        public FolderList(IEnumerable<T> items)
        {
            _items = items.ToList();
        }

        public IEnumerator<object> GetEnumerator()
        {
            return _items.Cast<object>().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    internal sealed class FolderUser : User
    {
        private readonly string _folder;

        public FolderUser(string folder)
        {
            _folder = folder;
            string groupFile = Path.Combine(folder, "group");
            MemberOfGroupID = File.Exists(groupFile) ? File.ReadAllText(groupFile).Trim() : string.Empty;
        }

        public string ID => Path.GetFileName(_folder);

        public string UserName => ID;

        public string MemberOfGroupID { get; }

        public Faxes Faxes => new FolderList<Fax>(FaxList());

        /// <summary>The user's .tif files, in name order.</summary>
        internal IEnumerable<Fax> FaxList()
        {
            return Directory.GetFiles(_folder)
                .Where(file => string.Equals(Path.GetExtension(file), ".tif", StringComparison.OrdinalIgnoreCase))
                .OrderBy(file => file, StringComparer.Ordinal)
                .Select(file => (Fax)new FolderFax(file, ID));
        }
    }

    internal sealed class FolderGroup : Group
    {
        private readonly List<FolderUser> _users;

        public FolderGroup(string id, IEnumerable<FolderUser> users)
        {
            ID = id;
            _users = users.Where(u => string.Equals(u.MemberOfGroupID, id, StringComparison.OrdinalIgnoreCase)).ToList();
        }

        public string ID { get; }

        public Users Users => new FolderList<User>(_users);
    }

    internal sealed class FolderFax : Fax
    {
        private readonly string _file;
        private readonly string _userID;

        public FolderFax(string file, string userID)
        {
            _file = file;
            _userID = userID;
        }

        /// <summary>The 64-bit FNV-1a hash of the user ID and file name, the same on every poll.</summary>
        public object Handle
        {
            get
            {
                ulong hash = 14695981039346656037;
                foreach (char c in _userID + "/" + Path.GetFileName(_file))
                {
                    hash = (hash ^ c) * 1099511628211;
                }
                return (long)(hash & long.MaxValue);
            }
        }

        public Attachments Attachments => new FolderAttachments(_file);

        public BoolType IsGenericFlag1On => File.Exists(FlagFile) ? BoolType.rfTRUE : BoolType.rfFALSE;

        /// <summary>The fax's handle, user, file name and date.</summary>
        public string XML
        {
            get
            {
                return string.Format("<Fax><Handle>{0}</Handle><UserID>{1}</UserID><FileName>{2}</FileName><FaxRecordDateTime>{3:s}</FaxRecordDateTime></Fax>",
                    Handle, SecurityElement.Escape(_userID), SecurityElement.Escape(Path.GetFileName(_file)), FaxRecordDateTime);
            }
        }

        public DateTime FaxRecordDateTime => File.GetLastWriteTime(_file);

        /// <summary>A received fax in a folder has no transmission under way: 0.</summary>
        public int FaxStatus => 0;

        /// <summary>Sets or clears generic flag 1 (its file); the flag is saved at once either way.</summary>
        public void Mark(FaxMarkType markType, BoolType saveNow)
        {
            if (markType == FaxMarkType.rfGenericFlag1)
            {
                File.WriteAllText(FlagFile, DateTime.Now.ToString("s"));
            }
            else
            {
                File.Delete(FlagFile);
            }
        }

        private string FlagFile => _file + ".flag1";
    }

    /// <summary>A fax's attachments: one, its image.</summary>
    internal sealed class FolderAttachments : Attachments
    {
        private readonly string _file;

        public FolderAttachments(string file)
        {
            _file = file;
        }

        public int Count => 1;

        public Attachment this[int index]
        {
            get
            {
                if (index != 1)
                {
                    throw new ArgumentOutOfRangeException(nameof(index));
                }
                return new FolderAttachment(_file);
            }
        }
    }

    /// <summary>
    /// A fax's image: its file name is a copy of the .tif, made in the temporary folder when first
    /// read, which the caller may delete.
    /// </summary>
    internal sealed class FolderAttachment : Attachment
    {
        private readonly string _file;
        private string _copy;

        public FolderAttachment(string file)
        {
            _file = file;
        }

        public AttachmentType AttachmentType => AttachmentType.rfATCom;

        public string FileName
        {
            get
            {
                if (_copy == null)
                {
                    _copy = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".tif");
                    File.Copy(_file, _copy);
                }
                return _copy;
            }
        }
    }
}

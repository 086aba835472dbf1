/*
 * Wraps one rmuseruisettings row, a single UI setting for a user stored as text in Value. The
 * GetValue overloads read that text as a string, long or bool, and return a caller default when it
 * is missing or cannot be parsed. Property setters change only the wrapped row.
 */
using Meldanix.Common;
using Meldanix.Data;
using FenteLor;
using Meldanix.WorkView.Attributes;
using Meldanix.WorkView.InterfaceServices.Interfaces;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.InterfaceServices
{
    internal class UserUISetting : BasicDataObjectContainer<rmuseruisettings>, IUserUISetting, IDataObjectContainer<rmuseruisettings>
    {
        internal UserUISetting(string dataSourceName, rmuseruisettings dataObject) :
            base(dataObject)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            DataSourceName = dataSourceName;
        }

        public string DataSourceName { get; private set; }

        /// <summary>
        /// ID and UserUIID both read the useruiid column; only UserUIID can set it.
        /// </summary>
        public long ID
        {
            get
            {
                return DataObject.useruiid;
            }
        }

        public long UserNum
        {
            get
            {
                return DataObject.usernum;
            }
            set
            {
                DataObject.usernum = value;
            }
        }

        public long Flags
        {
            get
            {
                return DataObject.flags;
            }
            set
            {
                DataObject.flags = value;
            }
        }

        public UserUiSetting Setting
        {
            get
            {
                // The stored long is cast to UserUiSetting with no check that it names a defined
                // member.
                return (UserUiSetting)DataObject.setting;
            }
            set
            {
                DataObject.setting = (long)value;
            }
        }

        public long UserUIID
        {
            get
            {
                return DataObject.useruiid;
            }
            set
            {
                DataObject.useruiid = value;
            }
        }

        public string Value
        {
            get
            {
                return DataObject.value;
            }
            set
            {
                DataObject.value = value;
            }
        }

        public string GetValue(string defaultValue)
        {
            // Returns Value as it is, or the default when Value is null.
            return Value ?? defaultValue;
        }

        public long GetValue(long defaultValue)
        {
            // TryParse sets the out value to zero when it fails, which is why the default is
            // assigned again below instead of relying on this initialization.
            long value = defaultValue;
            // Whitespace is trimmed before parsing, so " 42 " gives 42. A null Value falls back
            // to the default.
            if (!long.TryParse(Value?.Trim(), out value))
            {
                value = defaultValue;
            }
            return value;
        }

        public bool GetValue(bool defaultValue)
        {
            bool value = defaultValue;
            // bool.TryParse accepts only true or false, in any letter case, so a Value of 1 or
            // yes, or a null Value, gives the default.
            if (!bool.TryParse(Value, out value))
            {
                value = defaultValue;
            }
            return value;
        }
    }
}

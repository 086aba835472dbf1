/*
 * Describes one stored UI setting for a user number, wrapping an rmuseruisettings row with a
 * setting kind, flags, a string value and an id.
 */
using System;
using FenteLor;

namespace Meldanix.WorkView.InterfaceServices.Interfaces
{
    /// <summary>
    /// UserUISetting object interface
    /// </summary>
    public interface IUserUISetting : Meldanix.ICoreObjectIndexedById, IDataObjectContainer<rmuseruisettings>
    {
        long Flags
        {
            get;
            set;
        }

        UserUiSetting Setting
        {
            get;
            set;
        }

        long UserNum
        {
            get;
            set;
        }

        string Value
        {
            get;
            set;
        }

        long UserUIID
        {
            get;
            set;
        }

        /// <summary>
        /// Overloads are chosen by the type of defaultValue: GetValue(0) picks the long form
        /// through the implicit int-to-long conversion, and GetValue(null) picks the string form.
        /// </summary>
        bool GetValue(bool defaultValue);
        long GetValue(long defaultValue);
        string GetValue(string defaultValue);
    }
}

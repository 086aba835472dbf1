/*
 * Typed list and read-only wrapper over usergnotetype rows; the wrapper gives each row's
 * notetypenum as NoteTypeID and its notetypeprivs as NoteTypePrivilege.
 */
using FenteLor;
namespace Meldanix.Core
{
    internal class UserGNoteTypeList : Meldanix.Data.Legacy.DataObjectList<UserGNoteType>
    {
        public UserGNoteTypeList()
        {
        }
    }

    internal class UserGNoteType : Meldanix.Data.Legacy.DataObjectContainer<usergnotetype>
    {
        internal NoteTypePrivilege NoteTypePrivilege
        {
            get
            {
                // The raw column is cast without checking, so any bits outside NoteTypePrivilege's
                // named members come through unchanged.
                return (NoteTypePrivilege)dataObject.notetypeprivs;
            }

        }
        internal long NoteTypeID
        {
            get
            {
                return dataObject.notetypenum;
            }
        }
    }
}

/*
 * Turns key type table rows into dynamic data objects. For each row, the per-row overload makes a
 * keyword-item object and a folder-key object, and adds a key-table object only when that object
 * has a table definition. The list overload joins these per-row results in input order, so each
 * row adds two or three entries. A null list, or a null row, is rejected by Guard before any
 * object is built.
 */
using System.Collections.Generic;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor.DynamicDataObjectsBuilders
{
    internal class KeyWordBuilder
    {
        internal virtual List<DataObject> BuildKeyWordDataObjects(List<keytypetable> keytypetables)
        {
            Guard.VerifyArgumentNotNull(keytypetables, nameof(keytypetables));
            // Sets the capacity for two objects per row, which is the minimum. Rows that also
            // yield a key table make the list grow past it.
            var dataObjects = new List<DataObject>(keytypetables.Count * 2);
            foreach (keytypetable keytypetable in keytypetables)
            {
                dataObjects.AddRange(BuildKeyWordDataObjects(keytypetable));
            }
            return dataObjects;
        }

        internal virtual List<DataObject> BuildKeyWordDataObjects(keytypetable keytypetable)
        {
            var dataObjects = new List<DataObject>();

            dataObjects.Add(BuildKeyWordObject(keytypetable));
            dataObjects.Add(BuildFolderObject(keytypetable));
            
            DataObject keyTableObject = BuildKeyTableObject(keytypetable);
            if (keyTableObject != null)
            {
                dataObjects.Add(keyTableObject);
            }
            return dataObjects;
        }

        internal virtual DataObject BuildKeyWordObject(keytypetable keytypetable)
        {
            Guard.VerifyArgumentNotNull(keytypetable, nameof(keytypetable));

            return new dyn_keyitem(keytypetable);
        }

        internal virtual DataObject BuildFolderObject(keytypetable keytypetable)
        {
            Guard.VerifyArgumentNotNull(keytypetable, nameof(keytypetable));

            return new dyn_folderkey(keytypetable);
        }

        internal virtual DataObject BuildKeyTableObject(keytypetable keytypetable)
        {
            Guard.VerifyArgumentNotNull(keytypetable, nameof(keytypetable));

            var keyTableObject = new dyn_keytable(keytypetable);
            // A key table without a table definition comes back as null, and the per-row overload
            // then skips it instead of adding a null entry.
            return keyTableObject.TableDefinition == null ? null : keyTableObject;
        }


    }
}

/*
 * Debugger proxy that presents a disconnected object's element properties as a list of key/value
 * rows sorted by name. Each row's setter writes edits back to the same object through SetValue.
 */
using Meldanix.Disconnected.Core.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Collections.ObjectModel;

namespace Meldanix.Disconnected.Core.Debugger;

[DebuggerDisplay("{ItemName}")]
internal sealed class DisconnectedObjectTypeProxy
{
    private DisconnectedObject _item;

    public DisconnectedObjectTypeProxy(DisconnectedObject item)
        => _item = item;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public string ItemName => _item.ElementName;

    [DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
    public ReadOnlyCollection<DebugKeyValuePair<string, object>> Properties
    {
        get
        {
            List<DebugKeyValuePair<string, object>> propertyList = new();
            if (_item != null)
            {
                // Keys are read from ElementProperties viewed as a non-generic dictionary. Each
                // row takes its initial value from GetValue and gets a callback that calls
                // SetValue on this item.
                foreach (string key in ((IDictionary)_item.ElementProperties).Keys)
                {
                    propertyList.Add(new DebugKeyValuePair<string, object>(key, _item.GetValue<object>(key),
                        (k, v) => { _item.SetValue(k, v); }));
                }
            }
            // Ordinal-insensitive ordering is not requested; CompareTo orders keys with the
            // current culture's string comparison. A null item yields an empty list.
            propertyList.Sort((kvp1, kvp2) => kvp1.Key.CompareTo(kvp2.Key));
            return new ReadOnlyCollection<DebugKeyValuePair<string, object>>(propertyList);
        }
    }
}

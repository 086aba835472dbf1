/*
 * Wraps one key and value for debugger display, with the key as the row name and the value beside
 * it. An optional callback receives each assigned value so the change can be written back to its
 * source. If the callback fails, the old value is restored; on success, PropertyChanged is raised
 * for Value.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;

namespace Meldanix.Disconnected.Core.Debugger;

[DebuggerDisplay("{Value}", Name = "{Key}")]
public sealed class DebugKeyValuePair<TKey, TValue> : INotifyPropertyChanged
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private TKey _key;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private TValue _value;

    /// <summary>
    /// Null when the two-argument constructor is used; setting Value then only changes the local
    /// copy.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Action<TKey, TValue> _setValueDelegate;

    /// <summary>
    /// Initializes a new instance of the <see cref="Meldanix.Disconnected.Core.Debugger.DebugKeyValuePair`2"/> class.
    /// </summary>
    public DebugKeyValuePair(TKey key, TValue value)
    {
        _key = key;
        _value = value;
    }

    public DebugKeyValuePair(TKey key, TValue value, Action<TKey, TValue> setValueDelegate)
    {
        _key = key;
        _value = value;
        _setValueDelegate = setValueDelegate;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Collapsed)]
    public TKey Key => _key;

    [DebuggerBrowsable(DebuggerBrowsableState.Collapsed)]
    public TValue Value
    {
        get => _value;
        set
        {
            TValue oldValue = _value;
            try
            {
                // The field changes before the callback runs, so the catch block is what undoes
                // the change when the callback throws.
                _value = value;
                if (_setValueDelegate is not null)
                {
                    _setValueDelegate(_key, value);
                }
                OnPropertyChanged("Value");
            }
            catch
            {
                // Any exception from the callback or from a PropertyChanged handler is swallowed
                // here, and the previous value is put back.
                _value = oldValue;
            }
        }
    }

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Raise the PropertyChanged event. This is designed to be called within
    /// the properties setter method.
    /// </summary>
    private void OnPropertyChanged(string propertyName)
    {
        // There may be no subscribers, in which case the event is null and nothing is raised.
        if (PropertyChanged != null)
        {
            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

/*
 * Holds the settings for generated code: a root namespace, an indent string and a list of using
 * entries, serialized under the type name CodeGenerationOptions. Every change is reported through
 * PropertyChanged, whether it is a property set or an edit to the entry list. That lets a bound
 * editor or an owning Template see it. The entries live in a private list wrapped by a
 * BindingList, whose ListChanged events are passed on as UsingEntries changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Meldanix.Unity.Configuration.CodeGenerationOptions
{
  [Serializable]
  [XmlType("CodeGenerationOptions")]
  public sealed class CodeGenerationOption : INotifyPropertyChanged
  {
    #region Public Constructors

    /// <summary>
    /// The defaults are an empty root namespace, a four-space indent and no using entries.
    /// XmlSerializer also needs this parameterless constructor.
    /// </summary>
    public CodeGenerationOption() : this(string.Empty, "    ", new Collection<UsingEntry>())
    {
    }

    public CodeGenerationOption(string rootNamespace, string indentString,
      Collection<UsingEntry> usingEntries)
    {
      _rootNamespace = rootNamespace;
      _indentString = indentString;

      // The caller's collection is copied, so later edits to it do not reach this object; the
      // BindingList then wraps this copy.
      _usingEntryList = new List<UsingEntry>(usingEntries);
      _usingEntryBindingList = new BindingList<UsingEntry>(_usingEntryList);
      _usingEntryBindingList.ListChanged += _usingEntryBindingList_ListChanged;
    }

    /// <summary>
    /// Any add, remove or item change in the binding list becomes one UsingEntries property change.
    /// </summary>
    private void _usingEntryBindingList_ListChanged(object sender, ListChangedEventArgs e)
    {
      this.propertyChanged("UsingEntries");
    }

    #endregion

    #region Public Properties

    public string RootNamespace
    {
      get { return this._rootNamespace; }
      set 
      { 
        this._rootNamespace = value;
        this.propertyChanged("RootNamespace");
      }
    }

    public string IndentString
    {
      get { return this._indentString; }
      set 
      {
        this._indentString = value;
        this.propertyChanged("IndentString");
      }
    }

    [XmlArray("UsingEntries")]
    [XmlArrayItem(typeof(UsingEntry))]
    public Collection<UsingEntry> UsingEntries
    {
      // The returned Collection wraps the binding list instead of copying it, so adding or
      // removing through it changes this object and raises UsingEntries.
      get { return new Collection<UsingEntry>(this._usingEntryBindingList); }
      set 
      {
        // Notifications are suppressed during the rebuild so listeners get one change instead of
        // one per entry. A null value throws before the list has been changed.
        List<UsingEntry> entries = new List<UsingEntry>(value);

        _usingEntryBindingList.RaiseListChangedEvents = false;

        // The copy taken above matters here: a collection from the getter wraps this same list,
        // and Clear would empty it too.
        this._usingEntryBindingList.Clear();

        foreach (UsingEntry entry in entries)
        {
          this._usingEntryBindingList.Add(entry);
        }

        // Turning events back on raises nothing by itself, which is why the notification follows.
        _usingEntryBindingList.RaiseListChangedEvents = true;
        this.propertyChanged("UsingEntries");
      }
    }

    #endregion

    #region INotifyPropertyChanged Members

    public event PropertyChangedEventHandler PropertyChanged;

    private void propertyChanged(string propertyName)
    {
      if (PropertyChanged != null)
      {
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
      }
    }

    #endregion

    #region Private Data

    private string _rootNamespace;
    private string _indentString;
    private List<UsingEntry> _usingEntryList;
    private BindingList<UsingEntry> _usingEntryBindingList;

    #endregion
  }
}

/*
 * A code template: an ordered list of template items plus one CodeGenerationOption and a version
 * number, serialized with XmlSerializer. Edits to the item list come out of PropertyChanged as
 * Items. Property changes inside the options, including edits to their using entries, come out as
 * CodeGenerationOptions. So one subscription on the template also sees nested changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Meldanix.Unity.Configuration.CodeGenerationOptions
{
  [Serializable]
  public sealed class Template : INotifyPropertyChanged
  {
    #region Public properties
    
    /// <summary>
    /// Builds a new template on every get, holding a single UnityPlaceholder, so changing it never
    /// affects later results.
    /// </summary>
    public static Template Default
    {
      get
      {
        Template retVal = new Template();
        retVal.Items.Add(new UnityPlaceholder());
        return retVal;
      }
    }

    #endregion

    #region Public Constructor

    /// <summary>
    /// Starts at version 1 with no items and fresh default options that are already subscribed.
    /// </summary>
    public Template()
    {
      _version = 1;
      _templateItems = new List<TemplateItem>();
      _codeGenerationOptions = new CodeGenerationOption();
      _codeGenerationOptions.PropertyChanged += _codeGenerationOptions_PropertyChanged;

      _bindingList = new BindingList<TemplateItem>(_templateItems);
      _bindingList.ListChanged += _bindingList_ListChanged;
    }

    private void _codeGenerationOptions_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      this.propertyChanged("CodeGenerationOptions");
    }

    private void _bindingList_ListChanged(object sender, ListChangedEventArgs e)
    {
      this.propertyChanged("Items");
    }

    #endregion

    #region Public Properties

    [XmlAttribute("version")]
    public long Version
    {
      get { return this._version; }
      set { this._version = value; }
    }

    public CodeGenerationOption CodeGenerationOptions
    {
      get { return this._codeGenerationOptions; }
      // The old options are unsubscribed before the swap so they stop raising changes here. Null
      // is accepted and leaves nothing subscribed.
      set
      {
        if (this._codeGenerationOptions != null)
        {
          this._codeGenerationOptions.PropertyChanged -= _codeGenerationOptions_PropertyChanged;
        }
        this._codeGenerationOptions = value;

        if (this._codeGenerationOptions != null)
        {
          this._codeGenerationOptions.PropertyChanged += _codeGenerationOptions_PropertyChanged;
        }

        this.propertyChanged("CodeGenerationOptions");
      }
    }

    /// <summary>
    /// These XmlArrayItem entries tell XmlSerializer which item types may appear in the
    /// TemplateItems array.
    /// </summary>
    [XmlArray("TemplateItems")]
    [XmlArrayItem(typeof(CommentItem))]
    [XmlArrayItem(typeof(UnityPlaceholder))]
    [XmlArrayItem(typeof(TemplateItem))]
    public Collection<TemplateItem> Items
    {
      // Wraps the binding list rather than copying it, so edits through the result change the
      // template and raise Items.
      get { return new Collection<TemplateItem>(this._bindingList); }
      set 
      {
        _bindingList.RaiseListChangedEvents = false;

        // Copying before Clear keeps the entries when value came from this getter, since that
        // collection wraps the same list.
        List<TemplateItem> newItems = new List<TemplateItem>(value);

        this._bindingList.Clear();

        foreach (TemplateItem item in newItems)
        {
          this._bindingList.Add(item);
        }

        // Events stay off while the list is rebuilt, so listeners get one Items change instead of
        // one per item.
        _bindingList.RaiseListChangedEvents = true;
        this.propertyChanged("Items");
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

    private long _version;
    private List<TemplateItem> _templateItems;
    private CodeGenerationOption _codeGenerationOptions;
    private BindingList<TemplateItem> _bindingList;

    #endregion
  }
}

/*
 * Base for a template's entries: each subclass supplies a DisplayText label, and change notices go
 * through a shared PropertyChanged event.
 */
using System;
using System.ComponentModel;

namespace Meldanix.Unity.Configuration.CodeGenerationOptions
{
  [Serializable]
  public abstract class TemplateItem : INotifyPropertyChanged
  {
    #region Public properties

    public abstract string DisplayText { get; }

    #endregion

    #region INotifyPropertyChanged Members

    /// <summary>
    /// Internal so that subclasses in this assembly, such as CommentItem, can raise the event.
    /// </summary>
    internal void propertyChanged(string propertyName)
    {
      if (PropertyChanged != null)
      {
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
      }
    }

    public event PropertyChangedEventHandler PropertyChanged;

    #endregion
  }
}

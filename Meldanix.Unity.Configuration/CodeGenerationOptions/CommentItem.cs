/*
 * A template item that holds free comment text, stored as the text of a Comment element, and whose
 * display label shows only the first line.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Meldanix.Unity.Common.Properties;

namespace Meldanix.Unity.Configuration.CodeGenerationOptions
{
  [Serializable]
  [XmlType("Comment")]
  public sealed class CommentItem : TemplateItem
  {
    #region Public Constructors

    public CommentItem() : this(string.Empty)
    {
    }

    public CommentItem(string comment)
    {
      this.Comment = comment;
    }

    #endregion

    #region Public Properties

    [XmlText()]
    public string Comment
    { 
      get { return this._comment; }
      set 
      {
        this._comment = value;
        // A multi-line comment is cut at the first Environment.NewLine and gets an ellipsis, so
        // "Header" + NewLine + "Body" displays as "Header…". Null or single-line text is shown
        // whole.
        this._displayText = value == null || !_comment.Contains(Environment.NewLine)
          ? _comment
          : _comment.Substring(0, _comment.IndexOf(Environment.NewLine)) + "…";

        this.propertyChanged("Comment");
      }
    }

    [Browsable(false)]
    public override string DisplayText
    {
      get { return Resources.STR_TEMPLATE_COMMENTITEM_DISPLAYNAME + ": " + this._displayText; }
    }

    #endregion

    #region Overridden Methods

    public override string ToString()
    {
      return _comment;
    }

    #endregion

    #region Private data

    private string _comment;
    private string _displayText;

    #endregion
  }
}

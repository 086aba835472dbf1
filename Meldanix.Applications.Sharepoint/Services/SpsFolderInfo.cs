using System;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types;

namespace Meldanix.Applications.Sharepoint.Services
{
  /// <summary>
  /// Table SPSFOLDERSEARCH contains repeatable elements FolderInfo.
  /// </summary>
  public class SpsFolderInfo : DataObjectContainer<spsfoldersearch>
  {
    internal const string KEYFOLDERURL = "folderurl";
    internal const string KEYFOLDERMATCHKEYWORD = "foldermatchkeyword";
    internal const string KEYFOLDERID = "folderinfoid";
    internal const string KEYFLAGS = "folderflags";
    internal const string KEYACTIONNUM = "actionnum";

    /// <summary>
    /// Name of the element that GetElement produces; the other KEY constants name the properties
    /// inside it and must match between the constructor and GetElement.
    /// </summary>
    internal const string KEYFOLDERINFO = "folderinfo";

    #region Constructors
    /// <summary>
    /// Initializes a new instance of the <see cref="SpsFolderInfo"/> class.
    /// </summary>
    /// <param name="element">The element.</param>
    public SpsFolderInfo(Element element)
    {
      // The property names read here must be the same ones GetElement writes, or a round trip
      // through an element loses values.
      PropertyBag propBag = (PropertyBag)element.Properties;
      // Convert.ToInt64 turns a missing (null) property into 0 rather than failing, so an absent
      // keyword ID reads as 0.
      FolderNameMatchKeywordID = Convert.ToInt64(propBag[KEYFOLDERMATCHKEYWORD]);
      // Unlike the numeric properties, a missing folder URL throws here, because ToString is
      // called on the null value.
      FolderUrl = propBag[KEYFOLDERURL].ToString();
      ActionID = Convert.ToInt64(propBag[KEYACTIONNUM]);
      ID = Convert.ToInt64(propBag[KEYFOLDERID]);
      Flags = Convert.ToInt64(propBag[KEYFLAGS]);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SpsFolderInfo"/> class.
    /// </summary>
    public SpsFolderInfo()
    {
    }
    #endregion

    public long ID
    {
      get { return dataObject.spsfoldsearchnum; }
      set { dataObject.spsfoldsearchnum = value; }
    }

    /// <summary>
    /// Gets or sets the action ID.
    /// </summary>
    /// <value>The action ID.</value>
    public long ActionID
    {
      get { return dataObject.spsblaqactionnum; }
      set { dataObject.spsblaqactionnum = value; }
    }

    /// <summary>
    /// Gets or sets the folder name match keyword ID.
    /// </summary>
    /// <value>The folder name match keyword ID.</value>
    public long FolderNameMatchKeywordID
    {
      get { return dataObject.itemtypenum; }
      set { dataObject.itemtypenum = value; }
    }

    /// <summary>
    /// Gets or sets the folder URL.
    /// </summary>
    /// <value>The folder URL.</value>
    public string FolderUrl
    {
      get { return dataObject.spsrootfolderurl; }
      set { dataObject.spsrootfolderurl = value; }
    }

    public long Flags
    {
      get { return dataObject.flags; }
      set { dataObject.flags = value; }
    }

    /// <summary>
    /// Builds an element holding every property the element constructor reads back, under the same
    /// key names.
    /// </summary>
    public Element GetElement()
    {
      Element element = new Element(KEYFOLDERINFO);
      PropertyBag props = (PropertyBag)element.Properties;

      props.Add(KEYFOLDERURL, FolderUrl);
      props.Add(KEYFOLDERMATCHKEYWORD, FolderNameMatchKeywordID);
      props.Add(KEYFOLDERID, ID);
      props.Add(KEYFLAGS, Flags);
      props.Add(KEYACTIONNUM, ActionID);
      return element;
    }
  }
}

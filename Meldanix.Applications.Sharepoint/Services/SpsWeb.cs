/*
 * Wraps an spsweb row with an id, a URL, a URL hash and flags, and writes them to an Element named
 * "SpsWeb". The key constants give the element and property names.
 */
using System;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types;


namespace Meldanix.Applications.Sharepoint.Services
{
  public class SpsWeb : DataObjectContainer<spsweb>
  {
    #region Constructor
    public SpsWeb()
    {}
    #endregion

    /// <summary>
    /// The element name and property keys form the serialized shape, so a reader of these elements
    /// must use the same strings.
    /// </summary>
    internal const string ELEMENTWEB = "SpsWeb";
    internal const string KEYID = "WebNum";
    internal const string KEYURLHASH = "UrlHash";
    internal const string KEYWEBURL = "WebUrl";
    internal const string KEYFLAGS = "Flags";

    public long ID
    {
      get { return dataObject.spswebnum; }
      set { dataObject.spswebnum = value; }
    }

    public string Url
    {
      get { return dataObject.spsweburl; }
      set { dataObject.spsweburl = value; }
    }

    public string UrlHash
    {
      get { return dataObject.urlhash; }
      set { dataObject.urlhash = value; }
    }

    public long Flags
    {
      get { return dataObject.flags; }
      set { dataObject.flags = value; }
    }

    public Element GetElement()
    {
      Element webElement = new Element(ELEMENTWEB);
      // Properties are added under the KEY constants, so renaming a constant changes the names
      // that readers look up.
      webElement.Properties.Add(KEYID, ID);
      webElement.Properties.Add(KEYWEBURL, Url);
      webElement.Properties.Add(KEYFLAGS, Flags);
      webElement.Properties.Add(KEYURLHASH, UrlHash);

      return webElement;
    }
  }
}

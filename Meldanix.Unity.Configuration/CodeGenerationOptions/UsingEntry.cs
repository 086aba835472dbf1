/*
 * One using entry of the code generation options. It holds just a name, which serializes as the
 * text of a Using element.
 */
using System;
using System.Xml.Serialization;

namespace Meldanix.Unity.Configuration.CodeGenerationOptions
{
  [Serializable]
  [XmlType("Using")]
  public sealed class UsingEntry
  {
    #region Public Constructors

    /// <summary>
    /// Starts with an empty name; XmlSerializer needs this constructor.
    /// </summary>
    public UsingEntry() : this(string.Empty)
    {
    }

    public UsingEntry(string name)
    {
      _name = name;
    }

    #endregion

    #region Public Properties

    [XmlText()]
    public string Name
    {
      get { return _name; }
      set { _name = value; }
    }

    #endregion

    #region Overridden Methods

    /// <summary>
    /// Returns the name so that lists show it directly.
    /// </summary>
    public override string ToString()
    {
      return _name;
    }

    #endregion

    #region Private Data
    
    private string _name;
    
    #endregion
  }
}

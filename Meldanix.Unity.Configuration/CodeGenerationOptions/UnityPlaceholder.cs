/*
 * A stateless template item whose display label is a resource string; Template.Default puts one in
 * each default template.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Meldanix.Unity.Common.Properties;

namespace Meldanix.Unity.Configuration.CodeGenerationOptions
{
  [Serializable]
  [XmlType("UnityPlaceholder")]
  public sealed class UnityPlaceholder : TemplateItem
  {
    #region Public Constructors

    public UnityPlaceholder()
    {
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// Browsable(false) keeps DisplayText out of property grids.
    /// </summary>
    [Browsable(false)]
    public override string DisplayText
    {
      get { return Resources.STR_TEMPLATE_UNITYPLACEHOLDER_DISPLAYNAME; }
    }

    #endregion
  }
}

/*
 * Describes one transient attribute and, for equation transients, parses its source specification
 * into an equation manifest. The constructor copies the attribute's source specification, then
 * builds the manifest only when the attribute is not an aggregate and the specification is
 * non-empty; otherwise Manifest stays null.
 */
#region Using Directives

using System;

using Meldanix;
using Meldanix.Data;
using FenteLor;
using Meldanix.Types;
using Meldanix.WorkView.Fake;
using Meldanix.WorkView.Internal;

#endregion

namespace Meldanix.WorkView.Core
{
  public class TransientInfo : ITransientInfo
  {
    #region Class members

    private static object _lockSync = new object();
    private readonly IDataObjectHelper _dataObjectHelper;

    #endregion

    #region Constructors

    internal TransientInfo(IAttribute source, IDataObjectHelper dataObjectHelper)
    {
      _dataObjectHelper = dataObjectHelper;
      Attribute = source;
      SourceSpec = Attribute.SourceSpecification;

      if (source.TransientType != TransientType.Aggregate && StringUtils.IsNotNullOrEmpty(SourceSpec))
      {
        populateTransientManifest();
      }
      else
      {
        Manifest = null;
      }
    }

    #endregion

    #region ITransientInfo Members

    public IAttribute Attribute
    {
      get;
      private set;
    }

    // Getter Only
    public long ID
    {
      get { return Attribute.ID; }
    }

    public string SourceSpec
    {
      get;
      set;
    }

    public TransientType TransientType
    {
      get { return Attribute.TransientType; }
    }

    public IEquationManifest Manifest
    {
      get;
      set;
    }

    #endregion

    #region Methods

    #region Private Methods

    void populateTransientManifest()
    {
      // Any type with the Equation flag set gets a manifest built by ToPostfix; other types end
      // with Manifest null even when a source specification exists.
      if ((TransientType & TransientType.Equation) != 0)
      {
        if (Manifest == null)
          Manifest = new EquationManifest();
        else
          Manifest.Clear();

        if ((TransientType & TransientType.Equation) != 0)
          Manifest = EquationManifest.ToPostfix(SourceSpec, false);

        // Labels the manifest with name and ID, e.g. attribute "Total" with ID 42 gives "Total
        // (42)".
        Manifest.DisplayID = Attribute.Name + " (" + Attribute.ID + ")";
        Manifest.TargetType = Attribute.Type;
      }
      else
      {
        Manifest = null;
      }
    }
    #endregion

    #endregion
  }
}

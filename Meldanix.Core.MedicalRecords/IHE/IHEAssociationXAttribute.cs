/*
 * Wraps one stored attribute value of an association, an iheassociationxattr row, with properties
 * that read and write its columns directly. FromID loads every attribute row for one association
 * ID through the data-access root.
 */
using System;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.MedicalRecords.IHE
{
  public class IHEAssociationXAttribute
  {
    internal iheassociationxattr AssociationXAttribute { get; }

    /// <summary>
    /// Holds the owning association's registry object number, which is the same value as that
    /// association's ID.
    /// </summary>
    public long AssociationID
    {
      get { return AssociationXAttribute.iheregistryobjnum; }
      internal set
      {
        AssociationXAttribute.iheregistryobjnum = value;
      }
    }

    public string AttributeValue
    {
      get { return AssociationXAttribute.iheattributevalue; }
      internal set
      {
        AssociationXAttribute.iheattributevalue = value;
      }
    }

    public long AttributeID
    {
      get { return AssociationXAttribute.iheattributenum; }
      internal set
      {
        AssociationXAttribute.iheattributenum = value;
      }
    }

    public IHEAssociationXAttribute(iheassociationxattr associationXAttr)
    {
      AssociationXAttribute = associationXAttr;
    }

    /// <summary>
    /// Returns the whole set of attribute rows stored for the given association ID, not a single
    /// attribute.
    /// </summary>
    public static IEnumerable<IHEAssociationXAttribute> FromID(IDataAccessRoot root, long ID)
    {
      Common.Guard.VerifyArgumentNotNull(root, nameof(root));
      return root.AssociationXAttributeDataAccess.FromID(ID);
    }
  }
}

/*
 * Read-only wrapper over an iheassociationxcode row that links an association, through an
 * attribute, to a coded value. FromID loads every code row for one association ID.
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
  public class IHEAssociationXCode
  {
    public IHEAssociationXCode(iheassociationxcode associationXCode)
    {
      AssociationXCode = associationXCode;
    }
    internal iheassociationxcode AssociationXCode { get; }

    public long AssociationID { get { return AssociationXCode.iheregistryobjnum; } }

    public long CodedValueID { get { return AssociationXCode.ihecodedvaluenum; } }

    public long AttributeID { get { return AssociationXCode.iheattributenum; } }

    /// <summary>
    /// Returns all code rows for the association ID, not a single code.
    /// </summary>
    public static IEnumerable<IHEAssociationXCode> FromID(IDataAccessRoot root, long ID)
    {
      return root.AssociationXCodeDataAccess.FromID(ID);
    }
  }
}

/*
 * Exposes a plan review type row as an element object whose properties read and write straight
 * through to the eplanreviewtype data object. Static lookups delegate to
 * EPlanReviewTypeDataAccess, and a shared static serializer writes a subset of the fields.
 * Instances that carry a session are built from the eplanreviewtype part of an aggregate row.
 */
using Meldanix.Core;
using Meldanix.Core.Applications;
using Meldanix.Core.Security;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Data.Legacy;
using static Meldanix.Data.Legacy.DataOperation;
using Meldanix.Types;
using FenteLor;
using Meldanix.Types.Emit;
using Meldanix.Types.Serialization;
using System;

namespace Meldanix.Applications.PlanReview.Data
{
  [ElementClass]
  public class EPlanReviewType
      : CoreDataObjectContainerDataSourceBased<eplanreviewtype>, IDataIndexed
  {
    private Session _session = null;

    [Obsolete]
    public EPlanReviewType()
    { }

    internal EPlanReviewType(Session session, AggregateDataObject ado)
    {
      _session = session;
      // Keeps only the eplanreviewtype part of the aggregate. Every property below reads and
      // writes this object, so setting a property changes that row object directly.
      dataObject = ado.GetDataObject<eplanreviewtype>();
    }

    public static ElementSerializer<EPlanReviewType> Serializer
    {
      // Returns the single static instance built when the type loads, so all callers share one
      // serializer.
      get { return _reviewTypesSerializer; }
    }

    [ElementField]
    public long ID
    {
      get { return dataObject.epreviewtypenum; }
      set { dataObject.epreviewtypenum = value; }
    }

    [ElementField]
    public string Name
    {
      get { return dataObject.epreviewtypename; }
      set { dataObject.epreviewtypename = value; }
    }

    [ElementField]
    public string ReviewTypeCode
    {
      get { return dataObject.epreviewtypecode; }
      set { dataObject.epreviewtypecode = value; }
    }

    [ElementField]
    public long Flags
    {
      get { return dataObject.flags; }
      set { dataObject.flags = value; }
    }

    [ElementField]
    public long UnityFormTemplateID
    {
      get { return dataObject.ufformnum; }
      set { dataObject.ufformnum = value; }
    }

    [ElementField]
    public string Description
    {
      get { return dataObject.epreviewtypedesc; }
      set { dataObject.epreviewtypedesc = value; }
    }

    public static EPlanReviewType GetReviewType(Session session, long reviewTypeID)
    {
      EPlanReviewTypeDataAccess dataAccess = new EPlanReviewTypeDataAccess(session);
      // Each call creates a new data access object and goes to the database, because nothing is
      // cached at this level.
      return dataAccess.GetReviewType(reviewTypeID);
    }

    public static PlanReviewTypeList GetReviewTypes(Session session)
    {
      EPlanReviewTypeDataAccess dataAccess = new EPlanReviewTypeDataAccess(session);
      // The list comes back sorted by name ascending, as set up in the data access query.
      return dataAccess.GetAllReviewTypes();
    }

    /// <summary>
    /// Only Name, ID, UnityFormTemplateID and Description are written. ReviewTypeCode and Flags do
    /// not appear in serialized output.
    /// </summary>
    static private ElementSerializer<EPlanReviewType> _reviewTypesSerializer = ElementSerializerFactory.BuildSerializer<EPlanReviewType>()
      .AddProperty("Name")
      .AddProperty("ID")
      .AddProperty("UnityFormTemplateID")
      .AddProperty("Description")
      .CreateSerializer();
  }

  [ElementClass]
  public class PlanReviewTypeList : DataObjectList<EPlanReviewType>
  {
  }
}

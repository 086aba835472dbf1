using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Core.MedicalRecords.ROI.Data;

namespace Meldanix.Core.MedicalRecords.ROI
{  
	/// <summary>
	/// A billable extra item on a request. The ID, request, quantity, cost and user are persisted,
	/// while Description and CostPerItem are filled only by the facility-aware constructors.
	/// </summary>
	public class ExternalItem : CoreDataObjectContainerSessionBased<roirequestextitems>
	{
		/// <summary>
		/// Gets or sets the Id for this external item
		/// </summary>
		public long ID
		{
			get { return dataObject.roiextitemnum; }
			set { dataObject.roiextitemnum = value; }
		}

		/// <summary>
		/// Gets or sets the request Id
		/// </summary>
		public long RequestID
		{
			get { return dataObject.roirequestnum; }
			set { dataObject.roirequestnum = value; }
		}

		/// <summary>
		/// Gets or sets the quantity for this external item
		/// </summary>
		public long Quantity
		{
			get { return dataObject.roiquantity; }
			set { dataObject.roiquantity = value; }
		}

		/// <summary>
		/// Gets or sets the Total Cost for this external item
		/// </summary>
		public decimal TotalCost
		{
			get { return dataObject.roicost; }
			set { dataObject.roicost = value; }
		}

		/// <summary>
		/// Gets or sets the user Id for the user that added the external item to the request
		/// </summary>
		public long UserID
		{
			get { return dataObject.clerkusernum; }
			set { dataObject.clerkusernum = value; }
		}

		/// <summary>
		/// Gets or sets the external item's description
		/// </summary>
		public string Description
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the external item's cost per item
		/// </summary>
		public decimal CostPerItem
		{
			get;
			set;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public ExternalItem()
		{
		}

    public ExternalItem(Session session, roiexternalitem itemInfo, roiextitemxfacility facilityInfo)
    {
      Session = session;
      ID = itemInfo.roiextitemnum;
      Description = itemInfo.extdescription;
      // The facility stores cost per item in thousandths, so 2500 becomes 2.5.
      CostPerItem = (decimal)facilityInfo.extcostperitem / 1000m;
    }
    /// <summary>
    /// Wraps an existing request row. The ID is then overwritten from the catalog item, which
    /// changes the ID on that row object too.
    /// </summary>
    public ExternalItem(Session session, roiexternalitem itemInfo, roiextitemxfacility facilityInfo, roirequestextitems externalItem)
    {
      // Must be assigned before ID, because the ID setter writes into dataObject.
      dataObject = externalItem;
      Session = session;
      ID = itemInfo.roiextitemnum;
      Description = itemInfo.extdescription;
      CostPerItem = (decimal)facilityInfo.extcostperitem / 1000m;
    }


    public static ExternalItemList GetExternalItemsForRequest(Session session, long requestID)
		{
      var dataAccess = new ExternalItemDataAccess(session);
      return dataAccess.GetExternalItemsForRequest(requestID);
		}

    public static ExternalItemList GetExternalItemsForFacility(Session session, long facilityID)
    {
      var dataAccess = new ExternalItemDataAccess(session);
      return dataAccess.GetExternalItemsForFacility(facilityID);
    }
	}

  public class ExternalItemList : DataObjectList<ExternalItem>
	{
    /// <summary>
    /// Saves the request's selected external items
    /// </summary>
    public void Save(Session session, long requestID)
		{
      var dataAccess = new ExternalItemDataAccess(session);
      dataAccess.Save(this, requestID);
		}
	}
}

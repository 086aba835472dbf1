using System.Collections.Generic;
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
using FenteLor;
using System;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.MedicalRecords;
using Meldanix.Common.MedicalRecords.ROI;
using Meldanix.Types;
using Meldanix.Localization;

namespace Meldanix.Core.MedicalRecords.ROI
{
  /// <summary>
  /// Contains all logic that is common between other ROI modules
  /// </summary>
  internal class CommonROIModule : ROIPermissionsModuleBase
  {
    #region CommonROIModule( Session session )
    /// <summary>
    /// Constructs a new CommonROIModule
    /// </summary>
    /// <param name="session">The user's session</param>
    internal CommonROIModule( Session session ) : base( session ) { }
    #endregion

    #region GetRequestDetails( long requestID, out ChartList charts, out MedicalRecordList mrList, out MasterPatientIndexList mpiList, out DocumentTypeList pendingExternalDocTypes, out ROIRequestRejectionList rejections, out ROIRequestXDCItemList dcDocuments, out ROIRequestPacketList packets )
    /// <summary>
    /// Gets details for a request
    /// </summary>
    /// <param name="requestID">The id of the request</param>
    /// <param name="charts">Out param of selected charts</param>
    /// <param name="mrList">Out param of selected medical records</param>
    /// <param name="mpiList">Out param of selected mpis</param>
    /// <param name="pendingExternalDocTypes">Out param of doc types that have request items pending approval/rejection</param>
    /// <returns>The request</returns>
    public ROIRequest GetRequestDetails( long requestID, out ChartList charts, out MedicalRecordList mrList, out MasterPatientIndexList mpiList, out DocumentTypeList pendingExternalDocTypes, out ROIRequestRejectionList rejections, out ROIRequestXDCItemList dcDocuments, out ROIRequestPacketList packets )
    {
      // Loads the request and locks it, gathers its items, rejections, composed documents and
      // packets, and writes an OpenROIRequest audit entry.
      var request = GetRequest( requestID );

      // TryLock's outcome is not checked, so details are still returned when another user holds
      // the lock.
      request.TryLock();
      // select the appropriate items into the request
      ROIRequestModule.GetRequestSelectedItems( Session, request, out charts, out mrList, out mpiList, out pendingExternalDocTypes );

      // grab rejections
      rejections = ROIRequestRejection.GetRequestRejections( Session, requestID );

      // grab DC Items
      dcDocuments = ROIRequestXDCItem.GetRequestDCItems( Session, requestID );

      // log open request
      ROIRequestAudit wrapper = new ROIRequestAudit( Session, request.ID );
      // The audit entry is written on every call, so each open of a request is logged once.
      wrapper.ActionType = ROILogActions.OpenROIRequest;
      wrapper.Save();

      packets = ROIRequestPacket.GetPacketsForRequest( Session, request );
      // Packet documents get view overrides so the caller can open them without document type
      // privileges.
      packets.OverrideDocumentSecurityForPacketDocuments();

      return request;
    }
    #endregion

    #region ReleaseLock( long requestId )
    /// <summary>
    /// Releases the lock for a request
    /// </summary>
    /// <param name="requestId">The id of the request to release</param>
    public void ReleaseLock( long requestId ) =>
      ROIRequest.ReleaseLock( Session, requestId );
    #endregion

    #region GetRequestHistory( long requestID )
    /// <summary>
    /// Gets the request log and request transaction logs for a request
    /// </summary>
    /// <param name="requestID">The id of the request</param>
    /// <returns>The request log and transaction log</returns>
    public
      ( ROIRequestLogList requestLog, ROIRequestTransactionLogList transactionLog )
      GetRequestHistory( long requestID )
    {
      // The result is discarded. The call is kept only for the access checks GetRequest performs
      // before the logs are read.
      GetRequest( requestID );

      var requestLog = ROIRequestAudit.GetRequestLogEntries( Session, requestID );
      var transactionLog = ROIRequestTransactionAudit.GetStatusLogEntries( Session, requestID );

      return ( requestLog, transactionLog );
    }
    #endregion

    #region GetRequestProperties( Element, bool )
    /// <summary>
    /// Returns an element containing a list of request properties
    /// </summary>
    /// <param name="requestElement">The request element to get the property list for</param>
    /// <param name="includeExtended">Indicates whether or not the extended request properties should be returned</param>
    /// <returns>An element containing a propertiesList containing a list of attributes pertaining to the specified ROI request</returns>
    public ElementList GetRequestProperties( Element requestElement, bool includeExtended )
    {
      // The Element overload recalculates the total first, so properties reflect unsaved edits.
      // The ID overload uses the stored cost as is.
      var request = GetRequest( requestElement );

      // Recalculate total cost
      request.CalculateTotalCost();

      return getRequestProperties( request, includeExtended );
    }
    #endregion

    #region GetRequestProperties(long requestID, bool includeExtended)
    /// <summary>
    /// Gets a request's properties.
    /// </summary>
    /// <param name="requestID">The id of the request</param>
    /// <param name="includeExtended">Indicates whether or not the extended request properties should be returned</param>
    /// <returns>A list of request properties</returns>
    public ElementList GetRequestProperties( long requestID, bool includeExtended )
    {
      var request = GetRequest( requestID );

      return getRequestProperties( request, includeExtended );
    }
    #endregion

    /// <summary>
    /// Builds label/value rows for display. Rows with an empty label and value act as blank
    /// separators, and ROI Lite settings hide pricing, priority, delivery and requester rows.
    /// </summary>
    private ElementList getRequestProperties( ROIRequest request, bool includeExtended )
    {
      ROISystemSettings settings = ROISystemSettings.GetROISystemSettings( Session.DataSourceName );
      ElementList propertiesList;
      var isROILite = settings.IsROILite;

      // Find the pure cost of the documents being handled by this request for display purposes
      decimal cost = request.Cost - request.CostAdjustment;

      propertiesList = new ElementList( "propertiesList" );

      if( !includeExtended )
      {
        // append the simple properties
        propertiesList.Add( CreatePropertyElement( Strings.GetString( "STR_RC_ROI_REQUEST_ID" ), request.ID.ToString() ) );
        propertiesList.Add( CreatePropertyElement( Strings.GetString( "STR_RC_CREATEDTITLE" ), request.RequestDate ) );

        var createdBy = CachedUserInfoProvider.GetCachedUserInfo( this.Session.DataSourceName ).Find( request.CreatorUserID );
        propertiesList.Add( CreatePropertyElement( Strings.GetString( "STR_RC_CREATEDBY" ), createdBy != null ? createdBy.DisplayName : "" ) );

        UserInfo assignedTo = CachedUserInfoProvider.GetCachedUserInfo( this.Session.DataSourceName ).Find( request.WorkUserID );

        if( assignedTo != null )
        {
          propertiesList.Add( CreatePropertyElement( Strings.GetString( "STR_RC_ROI_REQUEST_ASSIGNEDTO" ), assignedTo.DisplayName ) );
        }
        else
        {
          propertiesList.Add( CreatePropertyElement( Strings.GetString( "STR_RC_ROI_REQUEST_ASSIGNEDTO" ), "" ) );
        }
        propertiesList.Add( CreatePropertyElement( Strings.GetString( "STR_RC_ROI_REQUEST_STATUS" ), request.Status.LocalizeString() ) );


        propertiesList.Add( CreatePropertyElement( "", "" ) ); //empty line

        propertiesList.Add( CreatePropertyElement( Strings.GetString( "STR_RC_ROI_NUMBER_OF_DOCS" ), request.Documents.Count.ToString() ) );
        propertiesList.Add( CreatePropertyElement( Strings.GetString( "STR_RC_ROI_NUMBER_OF_PAGES" ), request.PageCount.ToString() ) );

        if( !isROILite )
        {
          propertiesList.Add( CreatePropertyElement( Strings.GetString( "STR_RC_ROI_NUMBER_ADDITIONAL_PAGES" ), request.ExternalPageCount.ToString() ) );
          propertiesList.Add( CreatePropertyElement( "", "" ) ); //empty line

          //the request's cost property is cost adjustment + original cost
          propertiesList.Add( CreatePropertyElement( Strings.GetString( "STR_RC_ROI_COST" ), request.Cost.ToString( "C" ) ) );
          propertiesList.Add( CreatePropertyElement( Strings.GetString( "STR_RC_ROI_COST_ADJUSTMENT" ), request.CostAdjustment.ToString( "C" ) ) );
          propertiesList.Add( CreatePropertyElement( Strings.GetString( "STR_RC_ROI_SUBTOTAL" ), cost.ToString( "C" ) ) );

          propertiesList.Add( CreatePropertyElement( Strings.GetString( "STR_RC_ROI_TAX" ), request.TaxAmount.ToString( "C" ) ) );
          propertiesList.Add( CreatePropertyElement( Strings.GetString( "STR_RC_ROI_SHIPPING_HANDLING" ), request.ShippingCost.ToString( "C" ) ) );
          propertiesList.Add( CreatePropertyElement( Strings.GetString( "STR_RC_ROI_TOTAL_AMOUNT" ), request.TotalCost.ToString( "C" ) ) );

          propertiesList.Add( CreatePropertyElement( Strings.GetString( "STR_RC_ROI_AMOUNT_PAID" ), request.AmountPaid.ToString( "C" ) ) );

          propertiesList.Add( CreatePropertyElement( Strings.GetString( "STR_RC_ROI_PAYMENT_METHOD" ), request.PaymentType.LocalizeString() ) );
        }
      }
      else
      {
        // append the extended properties
        propertiesList.Add( CreatePropertyElement( Strings.GetString( "STR_RC_ROI_REQUEST_ID" ), request.ID.ToString() ) );
        propertiesList.Add( CreatePropertyElement( Strings.GetString( "STR_RC_CREATEDTITLE" ), request.RequestDate ) );
        if( !isROILite )
        {
          propertiesList.Add( CreatePropertyElement( Strings.GetString( "STR_RC_ROI_REQUEST_PRIORITY" ), request.Priority.LocalizeString() ) );
        }

        // RequestType is only read when a type ID is set. Otherwise the row shows an empty value.
        propertiesList.Add( CreatePropertyElement( Strings.GetString( "STR_RC_ROI_REQUEST_TYPE" ), request.RequestTypeID > 0 ? request.RequestType.DisplayName : "" ) );
        if( !isROILite )
        {
          propertiesList.Add( CreatePropertyElement( Strings.GetString( "STR_RC_ROI_DELIVERYMETHOD" ), request.DeliveryMethod.LocalizeString() ) );
        }

        var createdBy = CachedUserInfoProvider.GetCachedUserInfo( this.Session.DataSourceName ).Find( request.CreatorUserID );
        propertiesList.Add( CreatePropertyElement( Strings.GetString( "STR_RC_CREATEDBY" ), createdBy != null ? createdBy.DisplayName : "" ) );

        UserInfo assignedTo = CachedUserInfoProvider.GetCachedUserInfo( this.Session.DataSourceName ).Find( request.WorkUserID );

        if( assignedTo != null )
        {
          propertiesList.Add( CreatePropertyElement( Strings.GetString( "STR_RC_ROI_REQUEST_ASSIGNEDTO" ), assignedTo.DisplayName ) );
        }
        else
        {
          propertiesList.Add( CreatePropertyElement( Strings.GetString( "STR_RC_ROI_REQUEST_ASSIGNEDTO" ), "" ) );
        }


        propertiesList.Add( CreatePropertyElement( Strings.GetString( "STR_RC_ROI_REQUEST_STATUS" ), request.Status.LocalizeString() ) );
        if( !isROILite )
        {
          propertiesList.Add( CreatePropertyElement( Strings.GetString( "STR_RC_ROI_REQUEST_REASON" ),request.AdditionalInfo ) );
        }

        if( !isROILite )
        {
          propertiesList.Add( CreatePropertyElement( "", "" ) ); //empty line

          propertiesList.Add( CreatePropertyElement( Strings.GetString( "STR_RC_ROI_REQUEST_REQUESTERNAME" ), request.RequesterName ) );
          propertiesList.Add( CreatePropertyElement( Strings.GetString( "STR_RC_ROI_REQUEST_REQUESTER_EMAIL" ), request.RequesterEmail ) );
          propertiesList.Add( CreatePropertyElement( Strings.GetString( "STR_RC_ROI_REQUESTER_COMPANY" ), request.RequesterCompanyName ) );
          propertiesList.Add( CreatePropertyElement( Strings.GetString( "STR_RC_ROI_REQUESTER_RELATIONSHIP" ), request.Relationship ) );

          propertiesList.Add( CreatePropertyElement( Strings.GetString( "STR_RC_ROI_SHIPPING_ADDRESS" ), request.ShipToAddress.ToString() ) );
          propertiesList.Add( CreatePropertyElement( Strings.GetString( "STR_RC_ROI_BILLING_ADDRESS" ), request.BillToAddress.ToString() ) );
        }

        propertiesList.Add( CreatePropertyElement( "", "" ) ); //empty line
        propertiesList.Add( CreatePropertyElement( Strings.GetString( "STR_RC_ROI_NUMBER_OF_DOCS" ), request.Documents.Count.ToString() ) );
        propertiesList.Add( CreatePropertyElement( Strings.GetString( "STR_RC_ROI_NUMBER_OF_PAGES" ), request.PageCount.ToString() ) );

        if( !isROILite )
        {
          propertiesList.Add( CreatePropertyElement( Strings.GetString( "STR_RC_ROI_NUMBER_ADDITIONAL_PAGES" ), request.ExternalPageCount.ToString() ) );
          propertiesList.Add( CreatePropertyElement( "", "" ) ); //empty line

          //the request's cost property is cost adjustment + original cost
          propertiesList.Add( CreatePropertyElement( Strings.GetString( "STR_RC_ROI_COST" ), request.Cost.ToString( "C" ) ) );
          propertiesList.Add( CreatePropertyElement( Strings.GetString( "STR_RC_ROI_COST_ADJUSTMENT" ), request.CostAdjustment.ToString( "C" ) ) );
          propertiesList.Add( CreatePropertyElement( Strings.GetString( "STR_RC_ROI_SUBTOTAL" ), cost.ToString( "C" ) ) );

          propertiesList.Add( CreatePropertyElement( Strings.GetString( "STR_RC_ROI_TAX" ), request.TaxAmount.ToString( "C" ) ) );
          propertiesList.Add( CreatePropertyElement( Strings.GetString( "STR_RC_ROI_SHIPPING_HANDLING" ), request.ShippingCost.ToString( "C" ) ) );
          propertiesList.Add( CreatePropertyElement( Strings.GetString( "STR_RC_ROI_TOTAL_AMOUNT" ), request.TotalCost.ToString( "C" ) ) );

          propertiesList.Add( CreatePropertyElement( Strings.GetString( "STR_RC_ROI_AMOUNT_PAID" ), request.AmountPaid.ToString( "C" ) ) );
          propertiesList.Add( CreatePropertyElement( Strings.GetString( "STR_RC_ROI_PAYMENT_METHOD" ), request.PaymentType.LocalizeString() ) );
          propertiesList.Add( CreatePropertyElement( Strings.GetString( "STR_RC_ROI_COMMENTS" ), request.Comments ) );
        }
      }
      return propertiesList;
    }

    #region GetRequestTypes( long facilityID )
    /// <summary>
    /// Gets the list of available Request Types in the user's language for the supplied facility
    /// </summary>
    /// <param name="facilityID">The id of the facility</param>
    /// <returns>The list of request types</returns>
    public RequestTypeList GetRequestTypes( long facilityID )
    {
      // Each facility lookup first checks that the user has access to the facility.
      VerifyUserHasAccessToFacility( facilityID );

      return RequestType.GetRequestTypesByFacility( Session.DataSourceName, facilityID );
    }
    #endregion

    #region GetAdHocTemplates( long facilityID )
    /// <summary>
    /// Gets the list of available templates of the Ad Hoc type
    /// </summary>
    /// <param name="facilityID">The id of the facility</param>
    /// <returns>The list of templates</returns>
    public AdHocTemplateList GetAdHocTemplates( long facilityID )
    {
      VerifyUserHasAccessToFacility( facilityID );

      return AdHocTemplate.GetAdHocTemplates( Session, facilityID );
    }
    #endregion

    #region GetPricingPolicies( long facilityID )
    /// <summary>
    /// Gets the list of available pricing policies
    /// </summary>
    /// <param name="facilityID">The id of the facility</param>
    /// <returns>The list of pricing policies</returns>
    public ROIPricingPolicyList GetPricingPolicies( long facilityID )
    {
      VerifyUserHasAccessToFacility( facilityID );

      return ROIPricingPolicy.GetPricingPoliciesByFacility( Session.DataSourceName, facilityID );
    }
    #endregion

    #region GetExternalItemsForFacility( long facilityID )
    /// <summary>
    /// Gets a list of external items for a facility
    /// </summary>
    /// <param name="facilityID">The id of the facility</param>
    /// <returns>The list of matching external items</returns>
    public ExternalItemList GetExternalItemsForFacility( long facilityID )
    {
      VerifyUserHasAccessToFacility( facilityID );
      return ExternalItem.GetExternalItemsForFacility( Session, facilityID );
    }
    #endregion

    #region PurgeAdHocDocument( long documentID, bool wasPrinted, long requestID, long templateID )
    /// <summary>
    /// Purges an ad hoc document
    /// </summary>
    /// <param name="documentID">The id of the document</param>
    /// <param name="wasPrinted">Has the document been printed</param>
    /// <param name="requestID">The id of the request the ad hoc document belongs to</param>
    /// <param name="templateID">The template used to create the ad hoc document</param>
    public void PurgeAdHocDocument( long documentID, bool wasPrinted, long requestID, long templateID )
    {
      // Checks request access before purging. The return value is not used.
      GetRequest( requestID );

      // Only a printed ad hoc document gets an audit entry, which records the template name.
      if( wasPrinted )
      {
        var dcModule = new Meldanix.DocumentComposition.Core.Modules.ConfigModule( Session );
        var template = dcModule.GetTemplate( templateID );
        ROIRequestAudit wrapper = new ROIRequestAudit( Session, requestID );
        wrapper.ActionType = ROILogActions.DeleteAdHocDocument;
        wrapper.AdditionalLogInfo = template.Name;
        wrapper.Save();
      }

      // The purge runs whether or not the document was printed.
      RequestItem.PurgeAdHocDocument( Session, documentID );
    }
    #endregion

    #region CreatePropertyElement( string label, string value )
    private Element CreatePropertyElement( string label, string value )
    {
      Element props = new Element( "propItem" );
      props.Properties.Add( "Label", label );
      props.Properties.Add( "Value", value );
      return props;
    }
    #endregion

    #region CreatePropertyElement( string label, DateTime value)
    private Element CreatePropertyElement( string label, DateTime value )
    {
      Element props = new Element( "propItem" );
      props.Properties.Add( "Label", label );
      // Dates equal to the platform's null date show as an empty value instead of a date.
      if( value.IsBelviZaNull() )
        props.Properties.Add( "Value", "" );
      else
        props.Properties.Add( "Value", value );
      return props;
    }
    #endregion
  }
}

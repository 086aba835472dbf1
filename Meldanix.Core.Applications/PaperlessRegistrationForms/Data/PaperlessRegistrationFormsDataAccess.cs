/*
 * Reads and updates paperless registration records: pending sets, the documents queued in them,
 * packet templates assigned to departments, form templates, departments and charts. Each query is
 * built once as a static IQuery or IModifierQuery at the bottom of the class and shared by all
 * instances. Each method runs one of these queries on a fresh NewDataOperation() and maps the
 * returned rows into the domain types. The two packet readers rebuild nested packets from flat,
 * ordered join rows, so they depend on the sort order of their queries. Delete and
 * UpdatePrfPendingSetStatus throw InvalidOperationException when no row was changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Common;
using Meldanix.Common.Forms;
using Meldanix.Common.Core.HealthcareFormManager;

namespace Meldanix.Core.Applications.PaperlessRegistrationForms.Data
{
  public class PaperlessRegistrationFormsDataAccess : DataAccessBase
  {
    /// <summary>
    /// Used to build DocumentType objects in GetPendingFormsDocTypesForPrfMedicalRecordID.
    /// GetPrfPacketsForDepartmentID takes its data source as a parameter instead.
    /// </summary>
    private string _dataSourceName;

    public PaperlessRegistrationFormsDataAccess ( string dataSourceName )
      : base( dataSourceName )
    {
      _dataSourceName = dataSourceName;
    }

    /// <summary>
    /// Starts from the set's documents that have no prfdocumenthist row, found by the left outer
    /// join plus the null check on the history item number. Only rows whose status is not a defined
    /// PrfPendingSetXItemStatus value are copied into the result. PrfPacketID and SequenceID are
    /// left unset on each entry.
    /// </summary>
    internal PrfPendingSetXitemList GetIncompleteDocumentsForPrfPendingSetID( long prfPendingSetID )
    {
      IEnumerable<Meldanix.Data.StaticQuery.AggregateDataObject> results = _getIncompleteDocumentsForPrfPendingSetID.ExecuteList( NewDataOperation(), prfPendingSetID );
      PrfPendingSetXitemList prfPendingSetXitems = new PrfPendingSetXitemList();

      foreach ( var result in results )
      {
        var prfPendingSetXitem = result.GetDataObject<FenteLor.prfpendingsetxitem>();

        if ( !Enum.IsDefined( typeof( PrfPendingSetXItemStatus ), prfPendingSetXitem.status ) )
        {
          PrfPendingSetXitem prfPendingSetXitem2 = new PrfPendingSetXitem();
          prfPendingSetXitem2.DocumentID = prfPendingSetXitem.itemnum;
          prfPendingSetXitem2.PrfPendingSetID = prfPendingSetXitem.prfpendingsetnum;
          prfPendingSetXitem2.Status = prfPendingSetXitem.status;

          prfPendingSetXitems.Add( prfPendingSetXitem2 );
        }
      }

      return prfPendingSetXitems;
    }

    /// <summary>
    /// A set counts as incomplete when its status is Active or SomeDocumentsPurged. Sets with any
    /// other status are left out.
    /// </summary>
    internal PrfPendingSetList GetIncompletePrfPendingSetsForDeptID( long departmentID )
    {
      return _getIncompletePrfPendingSetsForDeptID.ExecuteListAs<PrfPendingSetList>( NewDataOperation(), departmentID );
    }

    /// <summary>
    /// Uses the same status rule as the per-department read, without a department filter.
    /// </summary>
    internal PrfPendingSetList GetIncompletePrfPendingSetsForAllDepts()
    {
      return _getIncompletePrfPendingSetsForAllDepts.ExecuteListAs<PrfPendingSetList>( NewDataOperation() );
    }

    /// <summary>
    /// Looks up the department whose name equals departmentName through a single-row query and
    /// returns its dptnum.
    /// </summary>
    internal long GetMedicalDepartmentIdByName( string departmentName )
    {
      var medDepartment = _getMedicalDepartmentByName.Execute<meddepartment>( NewDataOperation(), departmentName );

      return medDepartment.dptnum;
    }

    /// <summary>
    /// Collects the document type of every document still waiting in the patient's incomplete sets.
    /// The subquery picks the Active or SomeDocumentsPurged sets for the medical record number, and
    /// the null history check drops documents already recorded in prfdocumenthist. One DocumentType
    /// is added per row with no de-duplication, so three pending documents of the same type give
    /// three entries.
    /// </summary>
    internal DocumentTypeList GetPendingFormsDocTypesForPrfMedicalRecordID ( string prfMedicalRecordID )
    {
      DocumentTypeList documentTypes = new DocumentTypeList();
      var results = _getPendingFormsDocTypesForPrfMedicalRecordID.ExecuteList( NewDataOperation(), prfMedicalRecordID ).ToList();

      for( int i = 0, resultsCount = results.Count; i < resultsCount; ++i )
      {
        FenteLor.itemdata itemData = results[ i ].GetDataObject<FenteLor.itemdata>();
        FenteLor.doctype docType = results[ i ].GetDataObject<FenteLor.doctype>();

        DocumentType documentType = new DocumentType( _dataSourceName );
        documentType.ID = itemData.itemtypenum;
        documentType.Name = docType.itemtypename;

        documentTypes.Add( documentType );
      }

      return documentTypes;
    }

    /// <summary>
    /// Rebuilds the department's packets from flat join rows, with one row per form, ordered by
    /// packet number and then form sequence. Rows for one packet are gathered in ufformList and
    /// attached to the packet when the next row belongs to another packet or the last row is
    /// reached. Example: packet numbers 5, 5, 7 give packet 5 with two forms, flushed at the second
    /// row because the next row is 7. Packet 7 then gets one form and is flushed as the last row.
    /// No rows give an empty list.
    /// </summary>
    internal PrfPacketList GetPrfPacketsForDepartmentID( long departmentID, string dataSourceName )
    {
      var queryResults = _getPrfPacketsForDepartmentID.ExecuteList( NewDataOperation(), departmentID ).ToList();

      PrfPacket packet = null;
      PrfPacketList packetsList = new PrfPacketList();
      PrfPacketXufformList ufformList = null;
      // Starts at 0, so the first row opens a new packet whenever its packet number is not 0.
      long currentPacketID = 0;
      for ( int i = 0, resultsCount = queryResults.Count; i < resultsCount; ++i )
      {
        var packetXDept = queryResults[ i ].GetDataObject<FenteLor.prfpacketxdept>();
        var packetXUfform = queryResults[ i ].GetDataObject<FenteLor.prfpacketxufform>();
        var packetTemplate = queryResults[ i ].GetDataObject<FenteLor.prfpacket>();

        // Runs one extra query per row to fetch the form template's name and document type number,
        // because the join does not select them.
        var ufform = _getUfformByID.Execute<FenteLor.ufform>( NewDataOperation(), packetXUfform.ufformnum );

        // A change in packet number starts a new group. This groups correctly only because the
        // query sorts by packet number; unsorted rows would split one packet into several list
        // entries.
        if ( currentPacketID != packetXDept.prfpacketnum )
        {
          packet = new PrfPacket();
          packet.ID = packetXDept.prfpacketnum;
          packet.Name = packetTemplate.prfpacketname;
          ufformList = new PrfPacketXufformList();
          currentPacketID = packetXDept.prfpacketnum;
        }

        var unityFormTemplate = new PrfPacketXufform();
        unityFormTemplate.IsRequired = packetXUfform.isrequired;
        unityFormTemplate.UnityFormTemplateID = packetXUfform.ufformnum;
        unityFormTemplate.ExpirationDays = packetXUfform.expirationdays;
        unityFormTemplate.UnityFormTemplateName = ufform.formname;

        // Resolves the document type through the passed dataSourceName, not the instance's stored
        // name.
        var documentType = DocumentType.FromID( dataSourceName, ufform.itemtypenum );
        unityFormTemplate.DocumentTypeID = documentType.ID;
        unityFormTemplate.DocumentTypeName = documentType.Name;

        ufformList.Add( unityFormTemplate );
        // Ends the current packet by looking one row ahead: the group is flushed on the last row
        // or when the next row has a different packet number.
        if ( i == resultsCount - 1 )
        {
          packet.UnityFormTemplates.AddRange( ufformList );
          packetsList.Add( packet );
        }
        else
        {
          var nextPacketItem = queryResults[ i + 1 ].GetDataObject<FenteLor.prfpacketxdept>();
          if ( currentPacketID != nextPacketItem.prfpacketnum )
          {
            packet.UnityFormTemplates.AddRange( ufformList );
            packetsList.Add( packet );
          }
        }
      }

      return packetsList;
    }

    /// <summary>
    /// Joins the document's form instance to its form template. Returns true only when the
    /// template's flags include IsCompleted; a document with no form instance gives false.
    /// </summary>
    internal bool GetUnityFormReadOnlyFlag( long docID )
    {
      var ufForm = _getUfformFlagsByDocumentID.Execute( NewDataOperation(), docID ).GetDataObject<FenteLor.ufform>();
      if ( ufForm == null )
        return false;

      return ufForm.flags.IsFlagSet( UnityFormFlags.IsCompleted );
    }

    /// <summary>
    /// Follows docID's checkout by userWithLockID to the logged-in session and then to the
    /// registered workstation, and returns that workstation's name. Returns an empty string when no
    /// matching checkout row is found.
    /// </summary>
    internal string GetLockedItemWorkstationName( long userWithLockID, long docID )
    {
      var regUser = _getWorkstationNameByUserAndDocID.Execute( NewDataOperation(), userWithLockID, docID ).GetDataObject<FenteLor.registeredusers>();
      if ( regUser == null )
        return String.Empty;

      return regUser.registername;
    }

    /// <summary>
    /// Returns the packets behind a pending set, with their documents in sequence order. It uses
    /// the same look-ahead grouping as GetPrfPacketsForDepartmentID, but keyed on prfpacket's
    /// number. The set ID is passed twice because the query has two Value placeholders. The first
    /// ties prfpendingset to the packet's department in the join; the second limits packets to
    /// those named by the set's items in the subquery.
    /// </summary>
    internal PrfPacketList GetPrfPacketsForPrfPendingSetID( long prfPendingSetID )
    {
      var queryResults = _getEduAndAdvDocsForPrfPendingSetID.ExecuteList( NewDataOperation(), prfPendingSetID, prfPendingSetID ).ToList();
      List<PrfDocument> docList = null;
      PrfPacket packet = null;
      PrfPacketList packetsList = new PrfPacketList();
      long currentPacketID = 0;
      for ( int i = 0, resultsCount = queryResults.Count; i < resultsCount; ++i )
      {
        var packetXDept = queryResults[ i ].GetDataObject<FenteLor.prfpacketxdept>();
        var packetXitem = queryResults[ i ].GetDataObject<FenteLor.prfpacketxitem>();
        var packetTemplate = queryResults[ i ].GetDataObject<FenteLor.prfpacket>();

        if ( currentPacketID != packetTemplate.prfpacketnum )
        {
          packet = new PrfPacket();
          packet.ID = packetTemplate.prfpacketnum;
          // Takes the launch setting from the department link's flags by a direct cast, so the
          // stored number must match a LaunchMyChart value.
          packet.LaunchMyChart = (LaunchMyChart) packetXDept.flags;
          docList = new List<PrfDocument>();
          currentPacketID = packetTemplate.prfpacketnum;
        }

        PrfDocument newPrfDoc = new PrfDocument();
        newPrfDoc.ID = packetXitem.itemnum;
        newPrfDoc.TypeOfItem = (PrfTypeOfDocument) packetXitem.typeofitem;
        docList.Add( newPrfDoc );

        if ( i == resultsCount - 1 )
        {
          packet.Documents.AddRange( docList );
          packetsList.Add( packet );
        }
        else
        {
          // Compares against the next row's prfpacket number, the same key used to start groups.
          var nextPacketItem = queryResults[ i + 1 ].GetDataObject<FenteLor.prfpacket>();
          if ( currentPacketID != nextPacketItem.prfpacketnum )
          {
            packet.Documents.AddRange( docList );
            packetsList.Add( packet );
          }
        }
      }

      return packetsList;
    }

    internal PrfPendingSet GetPrfPendingSetByID( long prfpendingsetID )
    {
      return _getPrfPendingSetByID.ExecuteAs<PrfPendingSet>( NewDataOperation(), prfpendingsetID );
    }

    /// <summary>
    /// The MPI argument is matched against the prfmedrecnumber column.
    /// </summary>
    internal PrfPendingSetList GetPrfPendingSetsByPatientMPI( string MPI )
    {
      return _getPrfPendingSetByPatientMPI.ExecuteListAs<PrfPendingSetList>( NewDataOperation(), MPI );
    }

    /// <summary>
    /// Reads the set's items in sequence order. Items whose itemdata status is DISPOSED are
    /// skipped, and the inner join also drops items with no itemdata row. Unlike
    /// GetIncompleteDocumentsForPrfPendingSetID, this also fills PrfPacketID and SequenceID.
    /// </summary>
    internal PrfPendingSetXitemList GetPrfPendingSetXitemsForPrfPendingSetID( long prfPendingSetID )
    {
      IEnumerable<Meldanix.Data.StaticQuery.AggregateDataObject> results = _getUnpurgedPrfPendingSetXitemsForPrfPendingSetID.ExecuteList( NewDataOperation(), prfPendingSetID );
      PrfPendingSetXitemList prfPendingSetXitems = new PrfPendingSetXitemList ();

      foreach ( var result in results )
      {
        var prfPendingSetXitem = result.GetDataObject<FenteLor.prfpendingsetxitem>();

        var prfPendingSetXitem2 = new PrfPendingSetXitem
        {
          DocumentID = prfPendingSetXitem.itemnum, 
          PrfPacketID = prfPendingSetXitem.prfpacketnum, 
          PrfPendingSetID = prfPendingSetXitem.prfpendingsetnum, 
          SequenceID = prfPendingSetXitem.seqnum, 
          Status = prfPendingSetXitem.status
        };

        prfPendingSetXitems.Add( prfPendingSetXitem2 );
      }

      return prfPendingSetXitems;
    }

    /// <summary>
    /// Returns a chart number only when exactly one chart has the CSN as its ID number. Zero or
    /// several matches both give null, so an ambiguous CSN is not resolved to any chart.
    /// </summary>
    internal long? GetChartIDByCSN ( string CSN )
    {
      DataObjectList<chart> charts = _getChartsByCSN.ExecuteList<chart>( NewDataOperation (), CSN);
      
      if ( charts.Count == 1 )
        return charts[ 0 ].chtnum;

      return null;
    }

    /// <summary>
    /// Deletes by the pair of set number and document number. Zero affected rows means no such
    /// record and throws, so deleting the same item twice fails the second time.
    /// </summary>
    internal void Delete( PrfPendingSetXitem prfPendingSetXitem )
    {
      if (_deletePrfPendingSetXitem.Execute(NewDataOperation(), prfPendingSetXitem.PrfPendingSetID, prfPendingSetXitem.DocumentID) < 1)
      {
        throw new InvalidOperationException( String.Format ( "Failed to delete prfpendingsetxitem database record for prfpendingsetnum:({0}) and itemnum:'{1}'.",
          prfPendingSetXitem.PrfPendingSetID, prfPendingSetXitem.DocumentID ) );
      }
    }

    /// <summary>
    /// Arguments follow the order of the Value placeholders in the query: the SET value first, then
    /// the WHERE key. No affected-row check is made, so an unknown set ID passes silently.
    /// </summary>
    internal void UpdatePrfPendingSetRequestDate( long prfPendingSetID, DateTime requestDate )
    {
      _updatePrfPendingSetRequestDate.Execute( NewDataOperation(), requestDate, prfPendingSetID );
    }

    /// <summary>
    /// The enum is stored as its numeric value, and as with the request date, the new value comes
    /// before the key. Throws when no set row was updated.
    /// </summary>
    internal void UpdatePrfPendingSetStatus( long prfPendingSetID, PrfPendingSetStatus status )
    {
      if (_updatePrfPendingSetStatus.Execute(NewDataOperation(), (long)status, prfPendingSetID) < 1)
      {
        throw new InvalidOperationException( String.Format( "Failed to update prfpendingset database record for prfpendingsetnum:({0}) to status:'{1}'.",
          prfPendingSetID, status.ToString() ) );
      }
    }

    /// <summary>
    /// These static queries are built once, when the class is first used, and shared by all
    /// instances. Value marks a parameter filled in order from the Execute arguments, while
    /// ConstantValue writes a fixed enum number into the query.
    /// </summary>
    static IQuery _getChartsByCSN = Select.From<chart>().Where.Column(chart.Columns.CHTIDNUMBER).Equals.Value.EndQuery;
    static IQuery _getPrfPendingSetByID = Select.From<prfpendingset>().Where
      .Column(prfpendingset.Columns.PRFPENDINGSETNUM).Equals.Value.EndQuery;
    static IQuery _getPrfPendingSetByPatientMPI = Select.From<prfpendingset>().Where
      .Column ( prfpendingset.Columns.PRFMEDRECNUMBER ).Equals.Value.EndQuery;
    /// <summary>
    /// The scope brackets keep the OR of the two statuses inside the AND with the department:
    /// department AND (Active OR SomeDocumentsPurged).
    /// </summary>
    static IQuery _getIncompletePrfPendingSetsForDeptID = Select.From<prfpendingset>().Where
      .Column(prfpendingset.Columns.DPTNUM).Equals.Value.And
        .BeginScope
        .Column( prfpendingset.Columns.STATUS ).Equals.ConstantValue( (int) PrfPendingSetStatus.Active ).Or
        .Column( prfpendingset.Columns.STATUS ).Equals.ConstantValue( (int) PrfPendingSetStatus.SomeDocumentsPurged )
        .EndScope.EndQuery;
    static IQuery _getIncompletePrfPendingSetsForAllDepts = Select.From<prfpendingset>().Where
      .Column( prfpendingset.Columns.STATUS ).Equals.ConstantValue( (int) PrfPendingSetStatus.Active ).Or
      .Column( prfpendingset.Columns.STATUS ).Equals.ConstantValue( (int) PrfPendingSetStatus.SomeDocumentsPurged ).EndQuery;
    static IQuery _getPrfPendingSetXitemsForPrfPendingSetID = Select.From<prfpendingsetxitem>().Where
      .Column(prfpendingsetxitem.Columns.PRFPENDINGSETNUM).Equals.Value.OrderAscendingBy
      .Column( prfpendingsetxitem.Columns.SEQNUM ).EndQuery;
    /// <summary>
    /// Filtering on itemdata's status requires the inner join, so the items returned are only those
    /// with an itemdata row.
    /// </summary>
    static IQuery _getUnpurgedPrfPendingSetXitemsForPrfPendingSetID = Select.From<prfpendingsetxitem>()
      .InnerJoin<itemdata>()
        .On
        .Column( itemdata.Columns.ITEMNUM )
        .Equals
        .Column( prfpendingsetxitem.Columns.ITEMNUM )
      .Where
      .Column( prfpendingsetxitem.Columns.PRFPENDINGSETNUM ).Equals.Value
        .And
      .Column( itemdata.Columns.STATUS )
        .NotEquals
        .ConstantValue( (Int32) ItemDataStatus.StatusFlags.DISPOSED )
      .OrderAscendingBy
        .Column( prfpendingsetxitem.Columns.SEQNUM ).EndQuery;
    static IQuery _getMedicalDepartmentByName = Select.From<meddepartment>().Where
      .Column(meddepartment.Columns.DPTNAME).Equals.Value.EndQuery;
    static IQuery _getUfformByID = Select.From<ufform>().Where
      .Column( ufform.Columns.UFFORMNUM ).Equals.Value.EndQuery;
    /// <summary>
    /// Only the flags column is selected, which is the only value GetUnityFormReadOnlyFlag reads.
    /// </summary>
    static IQuery _getUfformFlagsByDocumentID = Select.Columns( ufform.Columns.FLAGS ).From<ufform>()
      .InnerJoin<ufforminstance>().On
        .Column( ufform.Columns.UFFORMNUM ).Equals.Column( ufforminstance.Columns.UFFORMNUM ).Where
      .Column( ufforminstance.Columns.ITEMNUM ).Equals.Value.EndQuery;
    /// <summary>
    /// The first Value is the user number and the second is the item number, matching the argument
    /// order in GetLockedItemWorkstationName.
    /// </summary>
    static IQuery _getWorkstationNameByUserAndDocID = Select.Columns( registeredusers.Columns.REGISTERNAME ).From<registeredusers>()
      .InnerJoin<loggeduser>().On
        .Column( loggeduser.Columns.REGISTERNUM ).Equals.Column( registeredusers.Columns.REGISTERNUM )
      .InnerJoin<doccheckout>().On
        .Column( doccheckout.Columns.SESSIONID ).Equals.Column( loggeduser.Columns.SESSIONID ).Where
      .Column( doccheckout.Columns.USERNUM ).Equals.Value
        .And
      .Column( doccheckout.Columns.ITEMNUM ).Equals.Value.EndQuery;
    /// <summary>
    /// Sorting by packet number and then by form sequence is what lets GetPrfPacketsForDepartmentID
    /// group consecutive rows into packets.
    /// </summary>
    static IQuery _getPrfPacketsForDepartmentID = Select.Columns( prfpacketxdept.Columns.PRFPACKETNUM, 
        prfpacket.Columns.PRFPACKETNAME, prfpacketxufform.Columns.UFFORMNUM, prfpacketxufform.Columns.ISREQUIRED,
        prfpacketxufform.Columns.EXPIRATIONDAYS ).From<prfpacketxdept>()
      .InnerJoin<prfpacketxufform>()
        .On
        .Column( prfpacketxufform.Columns.PRFPACKETNUM )
        .Equals
        .Column( prfpacketxdept.Columns.PRFPACKETNUM )
      .InnerJoin<prfpacket>()
        .On
        .Column( prfpacket.Columns.PRFPACKETNUM )
        .Equals
        .Column( prfpacketxdept.Columns.PRFPACKETNUM )
      .Where
      .Column( prfpacketxdept.Columns.DPTNUM ).Equals.Value
      .OrderAscendingBy
        .Column( prfpacketxdept.Columns.PRFPACKETNUM )
      .OrderAscendingBy
        .Column( prfpacketxufform.Columns.SEQNUM ).EndQuery;
    /// <summary>
    /// The left outer join with an IS NULL test keeps only items that have no row in
    /// prfdocumenthist.
    /// </summary>
    static IQuery _getIncompleteDocumentsForPrfPendingSetID = Select.Columns( prfpendingsetxitem.Columns.ITEMNUM, 
        prfpendingsetxitem.Columns.PRFPENDINGSETNUM ).From<prfpendingsetxitem>()
      .LeftOuterJoin<prfdocumenthist>()
        .On
        .Column( prfdocumenthist.Columns.ITEMNUM )
        .Equals
        .Column( prfpendingsetxitem.Columns.ITEMNUM )
      .Where
      .Column( prfpendingsetxitem.Columns.PRFPENDINGSETNUM ).Equals.Value
        .And
      .Column( prfdocumenthist.Columns.ITEMNUM ).Is.Null.EndQuery;
    static IQuery _getPendingFormsDocTypesForPrfMedicalRecordID = Select.Columns( doctype.Columns.ITEMTYPENAME, 
        itemdata.Columns.ITEMTYPENUM ).From<prfpendingsetxitem>()
      .LeftOuterJoin<prfdocumenthist>()
        .On
        .Column( prfdocumenthist.Columns.ITEMNUM )
        .Equals
        .Column( prfpendingsetxitem.Columns.ITEMNUM )
      .InnerJoin<itemdata>()
        .On
        .Column( itemdata.Columns.ITEMNUM )
        .Equals
        .Column( prfpendingsetxitem.Columns.ITEMNUM )
      .InnerJoin<doctype>()
        .On
        .Column( doctype.Columns.ITEMTYPENUM )
        .Equals
        .Column( itemdata.Columns.ITEMTYPENUM )
      .Where
      .Column( prfpendingsetxitem.Columns.PRFPENDINGSETNUM ).InQuery( 
         Select.Columns( prfpendingset.Columns.PRFPENDINGSETNUM ).From<prfpendingset>()
          .Where
          .Column( prfpendingset.Columns.PRFMEDRECNUMBER ).Equals.Value
            .And
            .BeginScope
            .Column( prfpendingset.Columns.STATUS ).Equals.ConstantValue( (int) PrfPendingSetStatus.Active ).Or
            .Column( prfpendingset.Columns.STATUS ).Equals.ConstantValue( (int) PrfPendingSetStatus.SomeDocumentsPurged )
            .EndScope.EndQuery
        )
        .And
      .Column( prfdocumenthist.Columns.ITEMNUM ).Is.Null.EndQuery;
    /// <summary>
    /// The second join condition binds the set ID inside the ON clause, so only the department link
    /// for the set's own department is joined. A packet linked to several departments therefore
    /// yields rows for just that one.
    /// </summary>
    static IQuery _getEduAndAdvDocsForPrfPendingSetID = Select.Columns( prfpacket.Columns.PRFPACKETNUM, 
        prfpacketxdept.Columns.FLAGS, prfpacketxitem.Columns.ITEMNUM, 
        prfpacketxitem.Columns.TYPEOFITEM ).From<prfpacket>()
      .InnerJoin<prfpacketxitem>()
        .On
        .Column( prfpacketxitem.Columns.PRFPACKETNUM )
        .Equals
        .Column( prfpacket.Columns.PRFPACKETNUM )
      .InnerJoin<prfpacketxdept>()
        .On
        .Column( prfpacketxdept.Columns.PRFPACKETNUM )
        .Equals
        .Column( prfpacket.Columns.PRFPACKETNUM )
      .InnerJoin<prfpendingset>()
        .On
        .Column( prfpendingset.Columns.DPTNUM )
        .Equals
        .Column( prfpacketxdept.Columns.DPTNUM ).And
        .Column( prfpendingset.Columns.PRFPENDINGSETNUM ).Equals.Value
      .Where
      .Column( prfpacket.Columns.PRFPACKETNUM ).InQuery( 
        Select.Columns( prfpendingsetxitem.Columns.PRFPACKETNUM ).From<prfpendingsetxitem>().Where
        .Column( prfpendingsetxitem.Columns.PRFPENDINGSETNUM )
          .Equals.Value
        .EndQuery )
        .OrderAscendingBy
          .Column( prfpacket.Columns.PRFPACKETNUM )
        .OrderAscendingBy
          .Column ( prfpacketxitem.Columns.SEQNUM ).EndQuery;
    /// <summary>
    /// Execute on these modifier queries returns the affected row count that Delete and
    /// UpdatePrfPendingSetStatus check.
    /// </summary>
    static IModifierQuery<prfpendingset> _updatePrfPendingSetStatus = Meldanix.Data.Update<prfpendingset>.Set
      .Column( prfpendingset.Columns.STATUS ).Equals.Value
      .Where.Column( prfpendingset.Columns.PRFPENDINGSETNUM ).Equals.Value.EndQuery;
    static IModifierQuery<prfpendingset> _updatePrfPendingSetRequestDate = Meldanix.Data.Update<prfpendingset>.Set
      .Column( prfpendingset.Columns.REQUESTDATE ).Equals.Value
      .Where.Column( prfpendingset.Columns.PRFPENDINGSETNUM ).Equals.Value.EndQuery;
    /// <summary>
    /// Both key columns are required, so one call removes only the item for that exact set and
    /// document pair.
    /// </summary>
    static IModifierQuery<prfpendingsetxitem> _deletePrfPendingSetXitem = Meldanix.Data.Delete<prfpendingsetxitem>.Where
      .Column( prfpendingsetxitem.Columns.PRFPENDINGSETNUM ).Equals.Value.And
      .Column( prfpendingsetxitem.Columns.ITEMNUM ).Equals.Value.EndQuery;
  }
}

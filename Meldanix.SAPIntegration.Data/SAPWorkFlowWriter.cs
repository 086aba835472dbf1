using System;
using System.Collections.Specialized;
using SAP.Middleware.Connector;
using Meldanix.SAPIntegration.Common.Data;

namespace Meldanix.SAPIntegration.Data
{
  /// <summary>
  /// Summary description for SAPWorkFlowWriter.
  /// </summary>
  class SAPWorkFlowWriter : BaseDataServiceObjectForRfc, IWorkItemWriter
  {
    #region Constructor - SAPWorkFlowWriter
    public SAPWorkFlowWriter( SAPDestination dest )
      : base( dest )
    {
    }//end Constructor - SAPWorkFlowWriter

    #endregion Constructor - SAPWorkFlowWriter

    #region Methods

    /// <summary>
    /// This function calls the function module ARCHIV_PROCESS_RFCINPUT. This adds the input
    /// meta data to the SAP system. This meta data is recorded in an MO5 in SAP which will start
    /// a workflow process depending upon the development process in SAP. 
    /// </summary>
    /// <param name="arRepository">Archive repository where the document lives</param>
    /// <param name="arcDocID">Archieve link Id</param>
    /// <param name="objectID">OFI object ID which is the OnBase Keyword</param>
    /// <param name="sapDocType">SAP Document Type. Generally this parameter is used to uniquely identify this record in SAP</param>
    /// <param name="container">Meta data keyword and values to be sent over to SAP and recorded in the MO5</param>
    public void CreateWorkItem( string arRepository, string arcDocID, string objectID, string sapDocType, string late, NameValueCollection container )
    {
      // Unlike the other writers, errors here are not caught, so RFC failures and the
      // MESSAGESTRING exception reach the caller.
      IRfcFunction bapiRfcFunction = _destination.Repository.CreateFunction( "ARCHIV_PROCESS_RFCINPUT" );

      // parameter meta data
      IRfcTable container_table = bapiRfcFunction.GetTable( "DOCUMENT_DATA" );

      // definition of parameter meta data
      foreach ( string key in container )
      {
        // Each key in the collection becomes one NAME/WERT row; an empty collection sends an empty
        // DOCUMENT_DATA table.
        container_table.Append();
        container_table.SetValue( "NAME", key ); // Keyword
        container_table.SetValue( "WERT", container[key] ); // Value
      }

      IRfcStructure item = bapiRfcFunction.GetStructure( "DOCUMENT_ENTRY" );
      item.SetValue( "AR_OBJECT", sapDocType );
      item.SetValue( "ARC_DOC_ID", arcDocID );
      item.SetValue( "ARCHIV_ID", arRepository );
      // The object ID is sent in the DOC_TYPE field of the entry structure.
      item.SetValue( "DOC_TYPE", objectID );
      item.SetValue( "BARCODE", "" );
      // LATE is only set on non-legacy systems, where the field exists.
      if (!RFCDataUtil.IsLegacySAPSystem)
        item.SetValue("LATE", late);
      bapiRfcFunction.Invoke( _destination );

      // This parameter has been added in 4.6C Support packs
      if (!RFCDataUtil.IsLegacySAPSystem)
      {
        // On non-legacy systems a non-empty MESSAGESTRING means the call failed even though Invoke
        // returned normally.
        string messageString = bapiRfcFunction.GetString("MESSAGESTRING");
        if (messageString.Length > 0)
        {
          throw new Exception(messageString);
        }
      }
    }//end method CreateWorkItem
    #endregion

  }//end class
}//end namespace

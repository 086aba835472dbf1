using System;
using SAP.Middleware.Connector;
using Meldanix.SAPIntegration.Common.Data;
using Meldanix.Logging;

namespace Meldanix.SAPIntegration.Data
{
  /// <summary>
  /// Summary description for SAPLinkWriter.
  /// </summary>
  class SAPLinkWriter : BaseDataServiceObjectForRfc, ILinkWriter
  {
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="dest"></param>
    public SAPLinkWriter( SAPDestination dest )
      : base( dest )
    {
    }

    /// <summary>
    /// This function generates a ARCHIV_CONNECTION_INSERT rfc call which inserts the
    /// document into the SAP system.
    /// </summary>
    /// <param name="archive_date"></param>
    /// <param name="sapDocumentType"></param>
    /// <param name="archiv_GUID"></param>
    /// <param name="repositoryName"></param>
    /// <param name="businessObjectID"></param>
    /// <param name="businessObjectType"></param>
    /// <param name="exception"></param>
    /// <param name="descr"></param>
    public void CreateLink( string archive_date, string sapDocumentType, string archiv_GUID, string repositoryName, string businessObjectID, string businessObjectType, out string exception,
                            string descr = "" )
    {
      try
      {
        bool haveDescr;

        IRfcFunction bapiRfcFunction = _destination.Repository.CreateFunction( "ARCHIV_CONNECTION_INSERT" );
        try
        {
          // The DESCR parameter may not exist on every system, so a lookup failure is treated as
          // "not available" rather than an error.
          haveDescr = bapiRfcFunction.IsParameterActive("DESCR");
        }
        catch
        {
          haveDescr = false;
        }

        bapiRfcFunction.SetValue( "ARCHIV_ID", repositoryName );
        bapiRfcFunction.SetValue( "ARC_DOC_ID", archiv_GUID );
        bapiRfcFunction.SetValue( "AR_DATE", archive_date );
        bapiRfcFunction.SetValue( "AR_OBJECT", sapDocumentType );
        // Optional fields are sent as empty strings so no value from an earlier call remains on
        // the function.
        bapiRfcFunction.SetValue( "DEL_DATE", "" );
        bapiRfcFunction.SetValue( "MANDANT", "" );
        bapiRfcFunction.SetValue( "OBJECT_ID", businessObjectID );
        bapiRfcFunction.SetValue( "SAP_OBJECT", businessObjectType );
        bapiRfcFunction.SetValue( "DOC_TYPE", "" );
        bapiRfcFunction.SetValue( "BARCODE", "" );

        // DESCR is set only when the system accepts it and a non-blank text was given; otherwise
        // the parameter is left at its default.
        if ( haveDescr && !string.IsNullOrWhiteSpace(descr) )
        {
          bapiRfcFunction.SetValue("DESCR", descr);
        }

        bapiRfcFunction.Invoke( _destination );
        // An empty string signals success; on failure the message names the business object and
        // the details go to the error viewer.
        exception = "";
      }
      catch ( Exception ex )
      {
        ErrorViewerWriter.Write( ex );
        exception = "Generate complete link failed for Business Object Id: " + businessObjectID;
      }//end try/catch
    }//end method CreateLink
  }//end class
}//end namespace

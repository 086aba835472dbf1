/*
 * Looks up the ArchiveLink connections for a list of archive document IDs by calling
 * ARCHIV_GET_CONNECTIONS over RFC once per ID. The public method picks a path by destination type
 * and turns any exception that escapes into a returned message. The RFC path gathers the
 * connection rows of all IDs into one array and records an error entry for each ID whose call
 * fails, so one bad ID does not stop the rest. An empty returned string means the lookup ran.
 */
using System;
using SAP.Middleware.Connector;
using Meldanix.SAPIntegration.Common.Data;
using Meldanix.SAPIntegration.Common.SAPTypes;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Logging;

namespace Meldanix.SAPIntegration.Data
{
  /// <summary>
  /// This class implements the call to ARCHIV_GET_CONNECTIONS
  /// used to obtain the archivelink connections of documents. 
  /// It extends the SAPBaseConnectionService and implements the IArchiveLinkGetConnections
  /// </summary>
  public class SAPArchiveLinkConnect : SAPBaseConnectionService, IArchiveLinkGetConnections
  {
    /// <summary>
    /// Used only to read the destination Type; the calls themselves go through the base class
    /// _destination.
    /// </summary>
    private SAPDestination _sapDest;

    public SAPArchiveLinkConnect(SAPDestination dest)
      : base(dest)
    {
      _sapDest = dest;
    }

    public string GetArchiveLinkConnections( string[] archivGUIDs, out TOAV0[] TOAV0Connections, out TOAV0Exception[] TOAV0Exceptions )
    {
      TOAV0Connections = null;
      TOAV0Exceptions = null;
      try
      {
        // RFC and SNCRFC share the RFC path. HTTP reaches a method that throws
        // NotSupportedException, and the catch below returns that exception's message.
        if ( (_sapDest.Type == SAPDestination.DestinationType.RFC) || 
          ( _sapDest.Type == SAPDestination.DestinationType.SNCRFC ) )
        {
          return GetArchiveLinkConnectionsRFC( archivGUIDs, out TOAV0Connections, out TOAV0Exceptions );
        }
        else if ( _sapDest.Type == SAPDestination.DestinationType.HTTP )
        {
          return GetArchiveLinkConnectionsXI( archivGUIDs, out TOAV0Connections, out TOAV0Exceptions );
        }
        else
        {
          return "Destination Type is not currently supported for this operation";
        }
      }
      catch ( Exception ex )
      {
        return ex.Message;
      }
    }

    private string GetArchiveLinkConnectionsRFC( string[] archivGUIDs, out TOAV0[] TOAV0Connections, out TOAV0Exception[] TOAV0Exceptions )
    {
      IRfcFunction bapiRfcFunction = null;
      string exception = string.Empty;
      TOAV0Connections = null;
      TOAV0Exceptions = null;

      List<TOAV0Exception> exceptionList = new List<TOAV0Exception>();

      try
      {
        TOAV0[] connection;
        bapiRfcFunction = _destination.Repository.CreateFunction( "ARCHIV_GET_CONNECTIONS" );

        // One function object is reused, so ARC_DOC_ID is overwritten for each ID. A null
        // archivGUIDs array throws here and lands in the outer catch.
        foreach ( String guid in archivGUIDs )
        {
          bapiRfcFunction.SetValue( "ARC_DOC_ID", guid );
          try
          {
            bapiRfcFunction.Invoke( _destination );

            IRfcTable conTable = bapiRfcFunction.GetTable( "CONNECTIONS" );
            connection = null;
              connection = RFCDataUtil.RfcTableToRfcArray<TOAV0>( conTable );
              if (connection != null && connection.Length > 0)
              {
                // Rows are appended across IDs: two rows for the first ID and three for the next
                // give five. TOAV0Connections stays null if no ID returns rows.
                if ( TOAV0Connections != null && TOAV0Connections.Length > 0 )
                  TOAV0Connections = TOAV0Connections.Concat( connection ).ToArray();
                else
                  TOAV0Connections = connection;
              }
          }
          catch ( Exception ex )
          {
            TOAV0Exception exp = new TOAV0Exception();
            exp.Arc_Doc_Id = guid;
            exp.Message = ex.Message;
            exceptionList.Add( exp );
          }
        }

        if ( exceptionList.Any() )
        {
          TOAV0Exceptions = exceptionList.ToArray();
        }
      }
      catch ( Exception ex )
      {
        ErrorViewerWriter.Write( ex );
        exception = "SAP Get Archive Connections failed for GUID ";
      }

      return exception;
    }

    private string GetArchiveLinkConnectionsXI( string[] archivGUIDs, out TOAV0[] TOAV0Connections, out TOAV0Exception[] TOAV0Exceptions )
    {
      throw new NotSupportedException( "HTTP Destination Type not currently supported for this operation" );
    }
  }
}

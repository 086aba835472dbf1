using SAP.Middleware.Connector;
using Meldanix.SAPIntegration.Common.Data;

namespace Meldanix.SAPIntegration.Data
{
  /// <summary>
  /// Decides whether a destination's table reads go through BBP_RFC_READ_TABLE: that is so when
  /// the system's repository has no RFC_READ_TABLE but does have BBP_RFC_READ_TABLE.
  /// </summary>
  static class BBPRfcReadTableCheck
  {
    public static bool HasBBPBapi( SAPDestination destination )
    {
      RfcDestination rfcDestination = RfcDestinationFactory.GetRFCDestination( destination );
      return !HasFunction( rfcDestination, "RFC_READ_TABLE" ) && HasFunction( rfcDestination, "BBP_RFC_READ_TABLE" );
    }

    /// <summary>
    /// A function the repository does not know raises an ABAP exception (FU_NOT_FOUND); a
    /// communication failure is not an answer and is passed on.
    /// </summary>
    private static bool HasFunction( RfcDestination rfcDestination, string name )
    {
      try
      {
        rfcDestination.Repository.GetFunctionMetadata( name );
        return true;
      }
      catch ( RfcAbapException )
      {
        return false;
      }
    }
  }
}

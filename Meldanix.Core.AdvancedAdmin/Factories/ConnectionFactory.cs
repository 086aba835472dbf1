using Meldanix.Core.AdvancedAdmin.Common;
using Meldanix.Core.AdvancedAdmin.Common.Interfaces;
using Meldanix.Common;
using System.Diagnostics.CodeAnalysis;

namespace Meldanix.Core.AdvancedAdmin.Factories
{
  [ SuppressMessage( "Microsoft.Design", "CA1052:Type is a static holder type but is neither static nor NotInheritable" ) ]
  public class ConnectionFactory
  {
    /// <summary>
    /// Factory for getting connections for the CIP
    /// </summary>
    public static IConnection CreateConnection( IConnectionProps connectionprops )
    {
      // Parameter validation
      Guard.VerifyArgumentNotNull( connectionprops, "connectionprops" );

      IConnection connection = null;

      // Determine communication technology
      if( null != connectionprops.ExistingSession )
      {
        // Use whatever the existing connection used
        connection = new ExistingSessionConnection( connectionprops );
      }
      else if( string.IsNullOrWhiteSpace( connectionprops.AppServerUrl ) )
      {
        // Database
        connection = new DirectConnection( connectionprops );
      }
      else
      {
        // AppServer - but what communication technology
        connection = new AppServerConnection( connectionprops );
      }

      return connection;
    }
  }
}

/*
 * Contract for looking up the ArchiveLink connections of archive document IDs, with errors
 * reported per ID.
 */
using Meldanix.SAPIntegration.Common.SAPTypes;

namespace Meldanix.SAPIntegration
{
  public interface IArchiveLinkGetConnections
  {
    string GetArchiveLinkConnections( string[] archivGUIDs, out TOAV0[] TOAV0Connections, out TOAV0Exception[] TOAV0Exceptions );
  }
}

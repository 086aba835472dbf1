/*
 * Exposes the ID, name, address and SSL setting of an indexed SAP server record.
 */
using Meldanix.Data;

namespace Meldanix.Workflow {
  /// <summary>
  /// Interface for SAPServer.
  /// </summary>
  public interface ISAPServer : ICoreObjectIndexed {
    long ID { get; }
    string Name { get; }
    string ServerAddress { get; }
    bool UseSSL { get; }
  }
}

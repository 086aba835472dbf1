/*
 * Carries six EIS gateway broker settings as one command: three check intervals, two dequeue
 * limits and a fault-retention day count. The constructor captures the values. ExecuteAsync copies
 * them onto repository.EISGatewayGlobals, and SerializeAsync sends the same six values under named
 * properties. No repository item is reported dirty. Any two instances count as equal whatever
 * their values.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.Commands.EISMessaging;

/// <summary>
/// Serialization of EIS Config Options
/// </summary>
public class UpdateMessageBrokerSettingsCommand : CommandBase, ICommandInternal
{
  /// <summary>
  /// Each field holds one setting as given to the constructor, and nothing changes it afterwards.
  /// </summary>
  private long _archivechecksecs;

  private long _deleteprocchecksecs;

  private long _brokerchecksecs;

  private long _maxdequeuemsgsize;

  private long _maxdequeuenummsgs;

  private long _deletefaultsafterndays;

  /// <summary>
  /// Initializes a new instance of the <see cref="UpdateMessageBrokerSettingsCommand"/> class.
  /// </summary>
  public UpdateMessageBrokerSettingsCommand(long archivechecksecs, long deleteprocchecksecs, long brokerchecksecs, long maxdequeuemsgsize,
      long maxdequeueunummsgs, long deletefaultsafterndays) : base((RepositoryCommandType)272L, CommandScope.None)
  {
    _archivechecksecs = archivechecksecs;
    _deleteprocchecksecs = deleteprocchecksecs;
    _brokerchecksecs = brokerchecksecs;
    _maxdequeuemsgsize = maxdequeuemsgsize;
    _maxdequeuenummsgs = maxdequeueunummsgs;
    _deletefaultsafterndays = deletefaultsafterndays;
  }

  /// <summary>
  /// Apply settings locally
  /// </summary>
  /// <param name="repository"></param>
  /// <param name="context"></param>
  /// <param name="cancellation"></param>
  /// <returns></returns>
  Task ICommandInternal.ExecuteAsync(
    Repository repository,
    ExecuteCommandContext context,
    CancellationToken cancellation)
  {
    // This is an explicit interface implementation, so it is reachable only through
    // ICommandInternal. It overwrites all six globals with no range checks.
    repository.EISGatewayGlobals.ArchiveCheck = _archivechecksecs;
    repository.EISGatewayGlobals.DeleteCheck = _deleteprocchecksecs;
    repository.EISGatewayGlobals.BrokerCheck = _brokerchecksecs;
    repository.EISGatewayGlobals.MaxDequeueSize = _maxdequeuemsgsize;
    repository.EISGatewayGlobals.MaxDequeueNumMsgs = _maxdequeuenummsgs;
    repository.EISGatewayGlobals.DeleteFaultsAfterDays = _deletefaultsafterndays;
    return Task.CompletedTask;
  }

  /// <summary>
  /// Serialize
  /// </summary>
  /// <returns></returns>
  public override Task<ClientRepositoryCommandData>
    SerializeAsync(
      CancellationToken cancellation)
  {
    var command = new ClientRepositoryCommandData(CommandType);
    // Property keys mix casing, for example "MaxDequeueMsgSize" beside "archiveCheckSecs", so each
    // key must be kept exactly as written.
    command.SetProperty("archiveCheckSecs", _archivechecksecs);
    command.SetProperty("deleteProcCheckSecs", _deleteprocchecksecs);
    command.SetProperty("brokerCheckSecs", _brokerchecksecs);
    command.SetProperty("MaxDequeueMsgSize", _maxdequeuemsgsize);
    command.SetProperty("MaxDequeueNumMsgs", _maxdequeuenummsgs);
    command.SetProperty("deleteFaultsAfterNDays", _deletefaultsafterndays);
    return Task.FromResult(command);
  }

  public override Task<IEnumerable<Items.RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
  {
    // An empty sequence means this command reports no repository item as dirty.
    return Task.FromResult(Enumerable.Empty<Items.RepositoryItem>());
  }

  public override bool AllowMultiple => false;

  /// <summary>
  /// Returns true for any other UpdateMessageBrokerSettingsCommand, even one carrying different
  /// values, and false for every other command type.
  /// </summary>
  public override bool IsEqualTo(ICommand command)
  {
    return command is UpdateMessageBrokerSettingsCommand;
  }
}

using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Commands.Workflow
{
	/// <summary>
	/// Represents a DeleteQueue command.
	/// </summary>
	[RepositoryCommandMetadata(RepositoryCommandType.DeleteQueue, "The DeleteQueue command.")]
	public class DeleteQueueCommand
		: DeleteCommandLifeCycleScopeBase<WFQueue>, ICommandInternal
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DeleteQueueCommand"/> class.
		/// </summary>
		/// <param name="queue">The queue to be deleted.</param>
		public DeleteQueueCommand(WFQueue queue)
			: base(RepositoryCommandType.DeleteQueue, string.Empty, queue)
		{
		}

		/// <summary>
		/// The execute override.
		/// </summary>
		/// <param name="repository">The repository.</param>
		/// <param name="context">The context.</param>
		/// <param name="queue">The queue</param>
		/// <param name="cancellation">The cancellation token.</param>
		/// <returns>The task.</returns>
		protected override async Task ExecuteOverrideAsync(Repository repository, ExecuteCommandContext context, WFQueue queue, CancellationToken cancellation)
		{
			// Every queue in the same lifecycle is scanned, because incoming transitions are
			// stored on their source queue and not on the target.
			IEnumerable<WFQueue> queueList =
				await (await queue.GetLifeCycleAsync()).GetQueuesAsync(cancellation).ConfigureAwait(false);

			// Matching transitions are gathered first and deleted afterwards, so no transition
			// collection is changed while it is being walked.
			List<WFTransition> transitionList = new List<WFTransition>();
			foreach (WFQueue tmpQueue in queueList)
			{
				foreach (WFTransition transition in await tmpQueue.GetTransitionsAsync(cancellation))
				{
					WFTransition tmpLink = transition;

					// This compares object references, so it only matches if the lifecycle hands
					// back the same queue instance.
					if (await tmpLink.GetToQueueAsync() == queue)
					{
						transitionList.Add(tmpLink);
					}
				}
			}

			foreach (WFTransition link in transitionList)
			{
				WFTransition tmpLink = link;
				WFQueue fromQueue = await tmpLink.GetFromQueueAsync();
				WFQueue toQueue = await tmpLink.GetToQueueAsync();

				// Each transition is removed through its own command, run by the repository, so it
				// is tracked and sent to the server as a separate step.
				await repository.ExecuteCommandAsync(new DeleteTransitionCommand(fromQueue, toQueue), cancellation).ConfigureAwait(false);
			}

			// The queue is deleted only after every transition pointing at it is gone.
			await WFQueue.DeleteAsync(queue, cancellation).ConfigureAwait(false);
		}

		/// <summary>
		/// Serialize command override.
		/// </summary>
		/// <param name="command">The repository command data.</param>
		/// <param name="queue">The queue.</param>
		/// <param name="cancellation">The cancellation token.</param>
		/// <returns>The task.</returns>
		protected override async Task SerializeOverrideAsync(RepositoryCommandData command, WFQueue queue, CancellationToken cancellation)
		{
			await command.AddDataObjectsAsync(queue);
		}
	}
}

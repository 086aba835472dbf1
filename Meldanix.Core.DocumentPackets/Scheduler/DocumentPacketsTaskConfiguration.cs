using Meldanix.Common.Core;
using Meldanix.Common.Core.Scheduler;
using Meldanix.Types;

namespace Meldanix.Core.DocumentPackets.Scheduler
{
	/// <summary>
	/// Configuration of the document packets scheduler task. The task keeps no settings of its own;
	/// the configuration only carries the task ID.
	/// </summary>
	public class DocumentPacketsTaskConfiguration : ModelBase, ISchedulerTaskConfiguration
	{
		private const string TaskIDName = "TaskID";

		/// <summary>
		/// The configuration of the task with this ID.
		/// </summary>
		public DocumentPacketsTaskConfiguration(long taskId)
		{
			TaskID = taskId;
		}

		/// <summary>
		/// The configuration sent by a client as an element.
		/// </summary>
		public DocumentPacketsTaskConfiguration(Element element) : base(element)
		{
		}

		public long TaskID
		{
			get { return GetValue<long>(TaskIDName); }
			set { SetValue(TaskIDName, value); }
		}

		public Element ToElement()
		{
			return BackingElement;
		}
	}
}

using System.Collections.Generic;

using Meldanix.Workflow;
using Meldanix.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks
{
	/// <summary>Class to manage the destination mapping workflow </summary>
	internal abstract class MapperExecutionHandlerBase
	{
		protected Session _session;
		protected IWorkItem _content;
		protected ITaskExecutionArgs _args;
		protected ITaskExecutionArgs _internalArgs;

		internal MapperExecutionHandlerBase(MappedItem.MappedObjectTypeEnum handlesObjectType, Session session, IWorkItem content, ITaskExecutionArgs args)
		{
			ObjectTypeHandled = handlesObjectType;
			_session = session;
			_content = content;
			_args = args;
			// Both fields start out holding the same args; _internalArgs is not reassigned in this
			// class.
			_internalArgs = args;
		}

		/// <summary>Name of the handler</summary>
		/// <returns>string</returns>
		internal abstract string HandlerName();

		internal Session Session
		{
			get { return _session; }
		}

		/// <summary> The object type handled by the handler </summary>
		internal MappedItem.MappedObjectTypeEnum ObjectTypeHandled { get; private set; }

		/// <summary>
		/// The main code for each handler, iterating through and processing each mapping
		/// </summary>
		/// <param name="taskExecutionUtils"></param>
		/// <param name="mappedItem"></param>
		/// <param name="newDestinationValues"></param>
		/// <param name="sourceData"></param>
		/// <param name="searchMappings"></param>
		/// <returns>bool - if a mapping was found or not </returns>
		internal virtual bool ProcessMapping(ITaskExecutionUtils taskExecutionUtils, MappedItem mappedItem, string[] newDestinationValues, string sourceData, IEnumerable<MappedItem> searchMappings = null)
		{
			// The base handles nothing and reports that no mapping was found, so a subclass must
			// override this to have any effect.
			return false;
		}

		/// <summary>
		/// This is called after the the mapping has been processed.  This is optional 
		/// </summary>
		internal virtual void PostProcessMapping()
		{

		}

	}
}

/*
 * Lists print queues, either all of them or only those of the server print queue type. None of the
 * contexts refers to an object, so the ID overload ignores contextID and passes null to the object
 * overload. The object overload enumerates PrintQueue.GetPrintQueues and, for "serverprintqueue",
 * keeps only queues whose PrintQueueType is ServerPrintQueue; an unknown context name gives an
 * empty list.
 */
using System;

namespace Meldanix.Core.Compatibility
{
	/// <summary>
	/// Provides an ElementProvider implementation to retrieve <see cref="PrintQueue"/> objects. 
	/// </summary>
	internal class PrintQueueElementProvider : ElementProvider
	{
		private static string[] _collections = { "printQueue" };
		/// <summary>
		/// None of these contexts identifies a specific object, which is why contextID is never
		/// used.
		/// </summary>
		private static string[] _contexts = { "serverPrintQueue", "none", "" };

		internal override string[] CollectionTypes
		{
			get { return _collections; }
		}

		internal override string[] ContextTypes
		{
			get { return _contexts; }
		}

		internal override TelementList GetElements<Telement, TelementList>(Session session, string contextType, long contextID, ElementProviderProperties properties)
		{
			switch (contextType.ToLowerInvariant())
			{
				// All three recognised contexts need no lookup, so null is passed as the context
				// object.
				case "serverprintqueue":
				case "none":
				case "":
					return GetElements<Telement, TelementList>(session, contextType, null, properties);
				default:
					return MakeList<TelementList>(session, "PrintQueue");
			}
		}

		internal override TelementList GetElements<Telement, TelementList>(Session session, string contextType, object context, ElementProviderProperties properties)
		{
			TelementList elements = MakeList<TelementList>(session, "PrintQueue");
			switch (contextType.ToLowerInvariant())
			{
				case "serverprintqueue":
					// Filters by type after fetching all queues; there is no separate server queue
					// query.
					foreach (PrintQueue pq in PrintQueue.GetPrintQueues(session))
					{
						if (pq.PrintQueueType == Meldanix.Common.Core.PrintQueueType.ServerPrintQueue)
						{
							ElementProviderUtility<Telement, TelementList>.CreateElement(session, pq, elements);
						}
					}
					break;
				case "none":
				case "":
					// The none and empty contexts add every queue unfiltered.
					foreach (PrintQueue pq in PrintQueue.GetPrintQueues(session))
					{
						ElementProviderUtility<Telement, TelementList>.CreateElement(session, pq, elements);
					}
					break;
			}
			return elements;
		}
	}
}

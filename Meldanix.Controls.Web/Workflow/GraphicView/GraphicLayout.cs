using Meldanix.Common;
using Meldanix.Types;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Controls.Web.Workflow.GraphicView
{
	/// <summary>
	/// A GraphicalLayout for a lifecycle
	/// </summary>
	internal class GraphicLayout
	{
		/// <summary>
		/// Reads in an Elem containing serialized Graphical Layout information
		/// and converts that into a traversable object for the Graphical View
		/// 
		/// Pools are data objects that enclose a set of queues that will be doing
		/// similar work.
		/// 
		/// Queues are the primary data object. Currently configured queues will be
		/// visually represented, and deleted queues may appear as loading artifacts.
		/// </summary>
		/// <param name="rawLayout">A response from LifeCycleMgr.GetGraphicalLayoutElement()</param>
		/// <param name="countInfoList">Optional. The graph to overlay counts for each queue. KEY: QueueID, VALUE: number of docs</param>
		/// <param name="monitoringInfoList">Optional. The list of thresholds/statuses for a set of queues.</param>
		public static GraphicLayout FromGraphicalLayoutElement(Element rawLayout, IReadOnlyDictionary<long, long> countInfoList = null, IReadOnlyList<Meldanix.Common.Core.Workflow.QueueChartInfo> monitoringInfoList = null)
		{
			// Nulls are replaced by empty collections so that the lookups below need no null
			// checks.
			if (countInfoList == null)
			{
				countInfoList = new Dictionary<long, long>();
			}

			if (monitoringInfoList == null)
			{
				monitoringInfoList = new List<Meldanix.Common.Core.Workflow.QueueChartInfo>();
			}

			GraphicLayout ret = new GraphicLayout();

			ElementList allShapes = rawLayout["ShapeList"] as ElementList;
			foreach (Element data in allShapes)
			{
				// Only pool shapes are kept from ShapeList. All other shape types are skipped.
				ShapeTypes shape = (ShapeTypes)long.Parse(data["ShapeType"] as string);
				switch (shape)
				{
					case ShapeTypes.Pool:
						ret.Pools.Add(new PoolNode(data));
						break;
					default:
						continue;
				}
			}

			ElementList allQueues = rawLayout["QueueList"] as ElementList;
			foreach (Element queueInfo in allQueues)
			{
				//Parse this queue
				long rawQueueID = Convert.ToInt64(queueInfo["ID"], System.Globalization.CultureInfo.InvariantCulture);
				// Null means the count map has no entry for this queue, which is kept apart from a
				// count of zero.
				long? queueCount = null;
				if (countInfoList.ContainsKey(rawQueueID))
				{
					queueCount = countInfoList[rawQueueID];
				}
				// This takes the first monitoring entry for the queue, or null if there is none.
				var queueMonitoringInfo = monitoringInfoList.FirstOrDefault((qci) => qci.QueueID == rawQueueID);
				ret.Queues.Add(new QueueNode(queueInfo, queueCount, queueMonitoringInfo));
			}

			ElementList allTransitions = rawLayout["TransitionList"] as ElementList;
			foreach (Element rawTransition in allTransitions)
			{
				// Transitions are resolved against ret.Queues, so the queue loop must run first. A
				// transition whose reverse is already present is not added. It only marks the
				// existing one TwoWay. Duplicates in the same direction are both kept.
				TransitionNode thisTransition = new TransitionNode(rawTransition, ret.Queues);
				TransitionNode two = ret.Transitions.FirstOrDefault((o) => o.FromQueue == thisTransition.ToQueue && o.ToQueue == thisTransition.FromQueue);
				if (two == null)
				{
					ret.Transitions.Add(thisTransition);
				}
				else
				{
					two.TwoWay = true;
				}
			}

			return ret;
		}

		public GraphicLayout()
		{
			Pools = new List<PoolNode>();
			Queues = new List<QueueNode>();
			Transitions = new List<TransitionNode>();
		}

		public List<PoolNode> Pools { get; private set; }
		public List<QueueNode> Queues { get; private set; }
		public List<TransitionNode> Transitions { get; private set; }

		public IEnumerable<INode> ZOrderedNodes
		{
			get
			{
				var ls = new[] { 
					Pools.AsEnumerable<INode>(),
					Queues.AsEnumerable<INode>(),
					Transitions.AsEnumerable<INode>() };
				// OrderBy is a stable sort. Nodes with equal ZIndex therefore keep the order
				// pools, queues, transitions.
				return ls.SelectMany(x => x).OrderBy((elem) => elem.ZIndex);
			}
		}
	}
}

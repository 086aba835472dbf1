/*
 * Detects and repairs queues (lcstate rows) whose task-list references collide. The collisions are
 * several queues sharing one load-balancing list, one list serving two roles on the same queue,
 * and ad-hoc lists used as a queue's system, user or load-balancing work. Each Get method queries
 * the given life-cycle IDs in chunks of 1000 and returns the matches as an array. Each Fix method
 * copies the offending list with ShallowCopyTasklist or DeepCopyTaskList, rewrites names and flags
 * through _updateTasklistNameAndFlagsQuery, and repoints the queue with a modify query. Every
 * method opens its own DatabaseContext from _dataSourceName and keeps no state between calls.
 */
using Meldanix.Data;
using FenteLor;
using Meldanix.Workflow.Cca.Data;
using Meldanix.Workflow.Cca.Data.Flags;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Workflow.Cca.Infrastructure.DataAccess {
	internal partial class SystemReferentialIntegrityDataAccess : DataAccessBase, ISystemReferentialIntegrityDataAccess{
		#region RI 3 - Queues sharing the same LoadBalancingWork task list
		/// <summary>
		/// Gives every queue sharing one load-balancing list its own list, except one queue that
		/// keeps the original. For example, queues A and B in scope 5 and C in scope 7 all use list
		/// 40, whose scope is 5. A keeps 40, B is repointed to a shallow copy of 40, and C to a
		/// deep copy made in scope 7.
		/// </summary>
		public void FixSharedLoadBalancingWorkByQueues(IEnumerable<lcstate> queues) {
			DatabaseContext databaseContext = new DatabaseContext(_dataSourceName);

			// The group key is the shared list's tasklistnum, so each list is read once however
			// many queues share it.
			foreach (IGrouping<long, lcstate> queueGroup in queues.GroupBy(o => o.loadbalancingwork)) {
				tasklist taskList = databaseContext.Execute(_getTaskListByIdQuery, queueGroup.Key)
					.Select(o => o.GetDataObject<tasklist>()).FirstOrDefault();

				// If the list row is gone, the whole group is skipped and its queues keep their
				// reference.
				if (taskList != null) {
					bool first = false;
					foreach (lcstate queue in queueGroup) {
						if (queue.scope == taskList.scope) {
							// Only the first queue whose scope matches the list's scope keeps it;
							// a different-scope queue never keeps the original, even if it comes
							// first.
							if (!first) {
								first = true;
								continue;
							}

							// A same-scope copy suffices here, since the queue already lives in
							// the list's scope.
							tasklist newTaskList = ShallowCopyTasklist(queueGroup.Key);
							databaseContext.Execute(_modifyQueueLBWorkQuery, new object[] { newTaskList.tasklistnum, queue.statenum });
						} else {
							// Copying into the queue's own scope keeps the new list in the same
							// scope as the queue that uses it.
							tasklist newTaskList = DeepCopyTaskList(queueGroup.Key, queue.scope);
							databaseContext.Execute(_modifyQueueLBWorkQuery, new object[] { newTaskList.tasklistnum, queue.statenum });
						}
					}
				}
			}
		}
		#endregion

		#region RI 4 - Queues using the same task list for SystemWork and UserWork
		/// <summary>
		/// Empty input runs no query and returns an empty array. AddRange enumerates each chunk's
		/// rows before the next chunk is queried, so the returned array is complete and detached
		/// from the context.
		/// </summary>
		public IEnumerable<lcstate> GetQueuesThatUseTaskListAsBothSystemWorkAndUserWork(IEnumerable<long> lifeCycleIds) {
			DatabaseContext databaseContext = new DatabaseContext(_dataSourceName);

			List<lcstate> queuesToReturn = new List<lcstate>();
			foreach (IEnumerable<long> lifeCycleIdsSublist in lifeCycleIds.Chunk(1000)) {
				// The whole chunk is passed as one parameter; the 1000 limit bounds the size of
				// each IN list.
				InClauseList list = new InClauseList(lifeCycleIdsSublist);

				IEnumerable<lcstate> queues = databaseContext.Execute(_getQueuesSharingSystemWorkAndUserWorkQuery, new object[] { list })
					.Select(o => o.GetDataObject<lcstate>());
				queuesToReturn.AddRange(queues);
			}

			return queuesToReturn.ToArray();
		}

		/// <summary>
		/// Splits a list used as both system and user work on the same queue. The list is read once
		/// per group, and its in-memory flags are changed on the first queue, so later queues in
		/// the group take the same branch without repeating the original's update. For example,
		/// list 12 flagged UserWork and SystemWork is shared by Q1 and Q2. On Q1 its SystemWork
		/// flag is cleared and it is renamed UserWorkName. Q1 and Q2 then each get a copy flagged
		/// SystemWork, named SystemWorkName and set as their system work.
		/// </summary>
		public void FixQueuesThatUseTaskListAsBothSystemWorkAndUserWork(IEnumerable<lcstate> queues) {
			DatabaseContext databaseContext = new DatabaseContext(_dataSourceName);

			foreach (IGrouping<long, lcstate> queueGroup in queues.GroupBy(o => o.defsystemwork)) {
				tasklist taskList = databaseContext.Execute(_getTaskListByIdQuery, queueGroup.Key)
					.Select(o => o.GetDataObject<tasklist>()).FirstOrDefault();

				if (taskList != null) {
					foreach (lcstate queue in queueGroup) {
						// A UserWork flag decides which role the original keeps. Without it the
						// original becomes the system-work list, and each queue's user work moves
						// to a copy.
						if (FlagUtils.IsFlagSet(taskList.flags, TaskListFlags.UserWork)) {
							if (FlagUtils.IsFlagSet(taskList.flags, TaskListFlags.SystemWork)) {
								// Clearing the flag in memory makes this check fail for the rest
								// of the group, so the write runs once per list.
								taskList.flags = FlagUtils.SetFlag(taskList.flags, TaskListFlags.SystemWork, false);
								databaseContext.Execute(_updateTasklistNameAndFlagsQuery, new object[] { UserWorkName, taskList.flags, taskList.tasklistnum });
							}

							tasklist newTaskList = ShallowCopyTasklist(queueGroup.Key);
							// Both flags are set explicitly so the copy holds exactly one of the
							// two roles, whatever flags it carried over from the original.
							newTaskList.flags = FlagUtils.SetFlag(newTaskList.flags, TaskListFlags.SystemWork, true);
							newTaskList.flags = FlagUtils.SetFlag(newTaskList.flags, TaskListFlags.UserWork, false);
							databaseContext.Execute(_updateTasklistNameAndFlagsQuery, new object[] { SystemWorkName, newTaskList.flags, newTaskList.tasklistnum });
							databaseContext.Execute(_modifyQueueSystemWorkQuery, new object[] { newTaskList.tasklistnum, queue.statenum });
						} else {
							if (!FlagUtils.IsFlagSet(taskList.flags, TaskListFlags.SystemWork)) {
								// The original stays as the queue's defsystemwork, so it is marked
								// and renamed as system work if it was not already.
								taskList.flags = FlagUtils.SetFlag(taskList.flags, TaskListFlags.SystemWork, true);
								databaseContext.Execute(_updateTasklistNameAndFlagsQuery, new object[] { SystemWorkName, taskList.flags, taskList.tasklistnum });
							}

							tasklist newTaskList = ShallowCopyTasklist(queueGroup.Key);
							newTaskList.flags = FlagUtils.SetFlag(newTaskList.flags, TaskListFlags.SystemWork, false);
							newTaskList.flags = FlagUtils.SetFlag(newTaskList.flags, TaskListFlags.UserWork, true);
							databaseContext.Execute(_updateTasklistNameAndFlagsQuery, new object[] { UserWorkName, newTaskList.flags, newTaskList.tasklistnum });
							// Only the user-work reference moves; the queue's system work still
							// points at the original list.
							databaseContext.Execute(_modifyQueueUserWorkQuery, new object[] { newTaskList.tasklistnum, queue.statenum });
						}
					}
				}
			}
		}
		#endregion

		#region RI 5 - Queues using the same task list for SystemWork and LoadBalancingWork
		/// <summary>
		/// Same chunked lookup as the system/user case, using the query for lists shared by system
		/// work and load-balancing work.
		/// </summary>
		public IEnumerable<lcstate> GetQueuesThatUseTaskListAsBothSystemWorkAndLoadBalancingWork(IEnumerable<long> lifeCycleIds) {
			DatabaseContext databaseContext = new DatabaseContext(_dataSourceName);

			List<lcstate> queuesToReturn = new List<lcstate>();
			foreach (IEnumerable<long> lifeCycleIdsSublist in lifeCycleIds.Chunk(1000)) {
				InClauseList list = new InClauseList(lifeCycleIdsSublist);

				IEnumerable<lcstate> queues = databaseContext.Execute(_getQueuesSharingSystemWorkAndLBWorkQuery, new object[] { list })
					.Select(o => o.GetDataObject<lcstate>());
				queuesToReturn.AddRange(queues);
			}

			return queuesToReturn.ToArray();
		}

		/// <summary>
		/// Same split as the system/user repair, with LoadBalancing in place of UserWork. A
		/// LoadBalancing flag on the shared list makes the original stay load-balancing work and
		/// the system work move to a copy. Otherwise the original becomes system work and the
		/// load-balancing reference moves.
		/// </summary>
		public void FixQueuesThatUseTaskListAsBothSystemWorkAndLoadBalancingWork(IEnumerable<lcstate> queues) {
			DatabaseContext databaseContext = new DatabaseContext(_dataSourceName);

			// Groups by defsystemwork, which equals the shared load-balancing reference for every
			// queue returned by the matching query.
			foreach (IGrouping<long, lcstate> queueGroup in queues.GroupBy(o => o.defsystemwork)) {
				tasklist taskList = databaseContext.Execute(_getTaskListByIdQuery, queueGroup.Key)
					.Select(o => o.GetDataObject<tasklist>()).FirstOrDefault();

				if (taskList != null) {
					foreach (lcstate queue in queueGroup) {
						if (FlagUtils.IsFlagSet(taskList.flags, TaskListFlags.LoadBalancing)) {
							if (FlagUtils.IsFlagSet(taskList.flags, TaskListFlags.SystemWork)) {
								// The original is renamed LoadBalancingWorkName as it loses its
								// system-work role.
								taskList.flags = FlagUtils.SetFlag(taskList.flags, TaskListFlags.SystemWork, false);
								databaseContext.Execute(_updateTasklistNameAndFlagsQuery, new object[] { LoadBalancingWorkName, taskList.flags, taskList.tasklistnum });
							}

							tasklist newTaskList = ShallowCopyTasklist(queueGroup.Key);
							newTaskList.flags = FlagUtils.SetFlag(newTaskList.flags, TaskListFlags.SystemWork, true);
							newTaskList.flags = FlagUtils.SetFlag(newTaskList.flags, TaskListFlags.LoadBalancing, false);
							databaseContext.Execute(_updateTasklistNameAndFlagsQuery, new object[] { SystemWorkName, newTaskList.flags, newTaskList.tasklistnum });
							databaseContext.Execute(_modifyQueueSystemWorkQuery, new object[] { newTaskList.tasklistnum, queue.statenum });
						} else {
							if (!FlagUtils.IsFlagSet(taskList.flags, TaskListFlags.SystemWork)) {
								taskList.flags = FlagUtils.SetFlag(taskList.flags, TaskListFlags.SystemWork, true);
								databaseContext.Execute(_updateTasklistNameAndFlagsQuery, new object[] { SystemWorkName, taskList.flags, taskList.tasklistnum });
							}

							tasklist newTaskList = ShallowCopyTasklist(queueGroup.Key);
							newTaskList.flags = FlagUtils.SetFlag(newTaskList.flags, TaskListFlags.SystemWork, false);
							newTaskList.flags = FlagUtils.SetFlag(newTaskList.flags, TaskListFlags.LoadBalancing, true);
							databaseContext.Execute(_updateTasklistNameAndFlagsQuery, new object[] { LoadBalancingWorkName, newTaskList.flags, newTaskList.tasklistnum });
							// The load-balancing reference moves to the copy, and defsystemwork
							// keeps pointing at the original.
							databaseContext.Execute(_modifyQueueLBWorkQuery, new object[] { newTaskList.tasklistnum, queue.statenum });
						}
					}
				}
			}
		}
		#endregion

		#region RI 6 - Queues using the same task list for UserWork and LoadBalancingWork
		/// <summary>
		/// Chunked lookup of queues whose user-work and load-balancing references point at the same
		/// list.
		/// </summary>
		public IEnumerable<lcstate> GetQueuesThatUseTaskListAsBothUserWorkAndLoadBalancingWork(IEnumerable<long> lifeCycleIds) {
			DatabaseContext databaseContext = new DatabaseContext(_dataSourceName);

			List<lcstate> queuesToReturn = new List<lcstate>();
			foreach (IEnumerable<long> lifeCycleIdsSublist in lifeCycleIds.Chunk(1000)) {
				InClauseList list = new InClauseList(lifeCycleIdsSublist);

				IEnumerable<lcstate> queues = databaseContext.Execute(_getQueuesSharingUserWorkAndLBWorkQuery, new object[] { list })
					.Select(o => o.GetDataObject<lcstate>());
				queuesToReturn.AddRange(queues);
			}

			return queuesToReturn.ToArray();
		}

		/// <summary>
		/// Groups by defuserwork. A LoadBalancing flag keeps the original as load-balancing work
		/// and gives each queue a user-work copy. Otherwise the original becomes user work and each
		/// queue gets a load-balancing copy.
		/// </summary>
		public void FixQueuesThatUseTaskListAsBothUserWorkAndLoadBalancingWork(IEnumerable<lcstate> queues) {
			DatabaseContext databaseContext = new DatabaseContext(_dataSourceName);

			foreach (IGrouping<long, lcstate> queueGroup in queues.GroupBy(o => o.defuserwork)) {
				tasklist taskList = databaseContext.Execute(_getTaskListByIdQuery, queueGroup.Key)
					.Select(o => o.GetDataObject<tasklist>()).FirstOrDefault();

				if (taskList != null) {
					foreach (lcstate queue in queueGroup) {
						if (FlagUtils.IsFlagSet(taskList.flags, TaskListFlags.LoadBalancing)) {
							if (FlagUtils.IsFlagSet(taskList.flags, TaskListFlags.UserWork)) {
								// The flag change stays on the shared in-memory row, so the rest
								// of the group skips this write.
								taskList.flags = FlagUtils.SetFlag(taskList.flags, TaskListFlags.UserWork, false);
								databaseContext.Execute(_updateTasklistNameAndFlagsQuery, new object[] { LoadBalancingWorkName, taskList.flags, taskList.tasklistnum });
							}

							tasklist newTaskList = ShallowCopyTasklist(queueGroup.Key);
							newTaskList.flags = FlagUtils.SetFlag(newTaskList.flags, TaskListFlags.UserWork, true);
							newTaskList.flags = FlagUtils.SetFlag(newTaskList.flags, TaskListFlags.LoadBalancing, false);
							databaseContext.Execute(_updateTasklistNameAndFlagsQuery, new object[] { UserWorkName, newTaskList.flags, newTaskList.tasklistnum });
							databaseContext.Execute(_modifyQueueUserWorkQuery, new object[] { newTaskList.tasklistnum, queue.statenum });
						} else {
							if (!FlagUtils.IsFlagSet(taskList.flags, TaskListFlags.UserWork)) {
								taskList.flags = FlagUtils.SetFlag(taskList.flags, TaskListFlags.UserWork, true);
								databaseContext.Execute(_updateTasklistNameAndFlagsQuery, new object[] { UserWorkName, taskList.flags, taskList.tasklistnum });
							}

							tasklist newTaskList = ShallowCopyTasklist(queueGroup.Key);
							newTaskList.flags = FlagUtils.SetFlag(newTaskList.flags, TaskListFlags.UserWork, false);
							newTaskList.flags = FlagUtils.SetFlag(newTaskList.flags, TaskListFlags.LoadBalancing, true);
							databaseContext.Execute(_updateTasklistNameAndFlagsQuery, new object[] { LoadBalancingWorkName, newTaskList.flags, newTaskList.tasklistnum });
							// The load-balancing reference moves to the copy, and defuserwork
							// keeps pointing at the original.
							databaseContext.Execute(_modifyQueueLBWorkQuery, new object[] { newTaskList.tasklistnum, queue.statenum });
						}
					}
				}
			}
		}
		#endregion

		#region RI 7 part 1 - Ad-Hoc task lists used as SystemWork
		/// <summary>
		/// Each result row holds three objects read from the same record: the ad-hoc list, its
		/// lcstatextasklist link row, and the queue that uses the list as system work.
		/// </summary>
		public IEnumerable<Tuple<tasklist, lcstatextasklist, lcstate>> GetAdHocTaskUsedAsSystemWork(IEnumerable<long> lifeCycleIds) {
			DatabaseContext databaseContext = new DatabaseContext(_dataSourceName);

			List<Tuple<tasklist, lcstatextasklist, lcstate>> tasklists = new List<Tuple<tasklist, lcstatextasklist, lcstate>>();
			foreach (IEnumerable<long> lifeCycleIdsSublist in lifeCycleIds.Chunk(1000)) {
				InClauseList list = new InClauseList(lifeCycleIdsSublist);

				// The three objects are built from one row, so Item1, Item2 and Item3 of a tuple
				// always belong together.
				IEnumerable<Tuple<tasklist, lcstatextasklist, lcstate>> tsLists = databaseContext.Execute(_getAdHocTasksUsedAsSystemWorkQuery, new object[] { list })
					.Select(o => new Tuple<tasklist, lcstatextasklist, lcstate>(o.GetDataObject<tasklist>(),
									  o.GetDataObject<lcstatextasklist>(),
									  o.GetDataObject<lcstate>()));

				tasklists.AddRange(tsLists);
			}

			return tasklists.ToArray();
		}

		/// <summary>
		/// Repairs each queue once and strips the SystemWork flag from each original list once,
		/// using the two hash sets keyed by ID. The tuples are separate objects, so the same list
		/// can appear in several rows as different instances. For example, rows (L9, Q1), (L9, Q2)
		/// and (L10, Q1) clear L9 once and give Q1 and Q2 each a copy of L9. The third row is
		/// skipped because Q1 is already repaired, so L10 keeps its flags.
		/// </summary>
		public void FixAdHocTaskUsedAsSystemWork(IEnumerable<Tuple<tasklist, lcstatextasklist, lcstate>> taskLists) {
			HashSet<long> queueGroupHash = new HashSet<long>();
			HashSet<long> taskListGroupHash = new HashSet<long>();

			DatabaseContext databaseContext = new DatabaseContext(_dataSourceName);
			foreach (Tuple<tasklist, lcstatextasklist, lcstate> taskList in taskLists) {
				if (!queueGroupHash.Contains(taskList.Item3.statenum)) {
					if (FlagUtils.IsFlagSet(taskList.Item1.flags, TaskListFlags.SystemWork)
						&& !taskListGroupHash.Contains(taskList.Item1.tasklistnum)) {
						// Keeps the list's own name; only the SystemWork flag is removed from the
						// ad-hoc original.
						taskList.Item1.flags = FlagUtils.SetFlag(taskList.Item1.flags, TaskListFlags.SystemWork, false);
						databaseContext.Execute(_updateTasklistNameAndFlagsQuery, new object[] { taskList.Item1.tasklistname, taskList.Item1.flags, taskList.Item1.tasklistnum });
						taskListGroupHash.Add(taskList.Item1.tasklistnum);
					}

					tasklist scopedTaskList;
					// A list in the queue's scope is copied as is; a list from another scope is
					// deep-copied into the queue's scope.
					if (taskList.Item1.scope == taskList.Item3.scope) {
						scopedTaskList = ShallowCopyTasklist(taskList.Item1.tasklistnum);
					} else {
						scopedTaskList = DeepCopyTaskList(taskList.Item1.tasklistnum, taskList.Item3.scope);
					}

					// Only SystemWork is turned on; any other flags carried by the copy are left
					// as they are.
					scopedTaskList.flags = FlagUtils.SetFlag(scopedTaskList.flags, TaskListFlags.SystemWork, true);
					databaseContext.Execute(_updateTasklistNameAndFlagsQuery, new object[] { SystemWorkName, scopedTaskList.flags, scopedTaskList.tasklistnum });
					databaseContext.Execute(_modifyQueueSystemWorkQuery, new object[] { scopedTaskList.tasklistnum, taskList.Item3.statenum });
					// Recorded after the queue is repointed, so any later row for this queue is
					// ignored.
					queueGroupHash.Add(taskList.Item3.statenum);
				}
			}
		}
		#endregion

		#region RI 7 part 2 - Ad-Hoc task lists used as UserWork

		/// <summary>
		/// Same three-object lookup as the system-work case, for ad-hoc lists used as a queue's
		/// user work.
		/// </summary>
		public IEnumerable<Tuple<tasklist, lcstatextasklist, lcstate>> GetAdHocTaskUsedAsUserWork(IEnumerable<long> lifeCycleIds) {
			DatabaseContext databaseContext = new DatabaseContext(_dataSourceName);

			List<Tuple<tasklist, lcstatextasklist, lcstate>> tasklists = new List<Tuple<tasklist, lcstatextasklist, lcstate>>();
			foreach (IEnumerable<long> lifeCycleIdsSublist in lifeCycleIds.Chunk(1000)) {
				InClauseList list = new InClauseList(lifeCycleIdsSublist);

				IEnumerable<Tuple<tasklist, lcstatextasklist, lcstate>> tsLists = databaseContext.Execute(_getAdHocTasksUsedAsUserWorkQuery, new object[] { list })
					.Select(o => new Tuple<tasklist, lcstatextasklist, lcstate>(o.GetDataObject<tasklist>(),
									  o.GetDataObject<lcstatextasklist>(),
									  o.GetDataObject<lcstate>()));

				tasklists.AddRange(tsLists);
			}

			return tasklists.ToArray();
		}

		/// <summary>
		/// Same per-queue and per-list deduplication as the system-work repair, applied to the
		/// UserWork flag and the queue's user-work reference.
		/// </summary>
		public void FixAdHocTaskUsedAsUserWork(IEnumerable<Tuple<tasklist, lcstatextasklist, lcstate>> taskLists) {
			HashSet<long> queueGroupHash = new HashSet<long>();
			HashSet<long> taskListGroupHash = new HashSet<long>();

			DatabaseContext databaseContext = new DatabaseContext(_dataSourceName);
			foreach (Tuple<tasklist, lcstatextasklist, lcstate> taskList in taskLists) {
				if (!queueGroupHash.Contains(taskList.Item3.statenum)) {
					if (FlagUtils.IsFlagSet(taskList.Item1.flags, TaskListFlags.UserWork)
						&& !taskListGroupHash.Contains(taskList.Item1.tasklistnum)) {
						// The original keeps its name and loses only its UserWork flag, and the
						// hash set limits this to one write per list.
						taskList.Item1.flags = FlagUtils.SetFlag(taskList.Item1.flags, TaskListFlags.UserWork, false);
						databaseContext.Execute(_updateTasklistNameAndFlagsQuery, new object[] { taskList.Item1.tasklistname, taskList.Item1.flags, taskList.Item1.tasklistnum });
						taskListGroupHash.Add(taskList.Item1.tasklistnum);
					}

					tasklist scopedTaskList;
					if (taskList.Item1.scope == taskList.Item3.scope) {
						scopedTaskList = ShallowCopyTasklist(taskList.Item1.tasklistnum);
					} else {
						scopedTaskList = DeepCopyTaskList(taskList.Item1.tasklistnum, taskList.Item3.scope);
					}

					// The copy gets the UserWork flag and UserWorkName before the queue is
					// repointed to it.
					scopedTaskList.flags = FlagUtils.SetFlag(scopedTaskList.flags, TaskListFlags.UserWork, true);
					databaseContext.Execute(_updateTasklistNameAndFlagsQuery, new object[] { UserWorkName, scopedTaskList.flags, scopedTaskList.tasklistnum });
					databaseContext.Execute(_modifyQueueUserWorkQuery, new object[] { scopedTaskList.tasklistnum, taskList.Item3.statenum });
					queueGroupHash.Add(taskList.Item3.statenum);
				}
			}
		}
		#endregion

		#region RI 7 part 3 - Ad-Hoc task lists used as LoadBalancingWork
		/// <summary>
		/// Chunked lookup returning list, link row and queue for ad-hoc lists used as
		/// load-balancing work. Empty input returns an empty array without querying.
		/// </summary>
		public IEnumerable<Tuple<tasklist, lcstatextasklist, lcstate>> GetAdHocTaskUsedAsLoadBalancingWork(IEnumerable<long> lifeCycleIds) {
			DatabaseContext databaseContext = new DatabaseContext(_dataSourceName);

			List<Tuple<tasklist, lcstatextasklist, lcstate>> tasklists = new List<Tuple<tasklist, lcstatextasklist, lcstate>>();
			foreach (IEnumerable<long> lifeCycleIdsSublist in lifeCycleIds.Chunk(1000)) {
				InClauseList list = new InClauseList(lifeCycleIdsSublist);

				IEnumerable<Tuple<tasklist, lcstatextasklist, lcstate>> tsLists = databaseContext.Execute(_getAdHocTasksUsedAsLBWorkQuery, new object[] { list })
					.Select(o => new Tuple<tasklist, lcstatextasklist, lcstate>(o.GetDataObject<tasklist>(),
									  o.GetDataObject<lcstatextasklist>(),
									  o.GetDataObject<lcstate>()));

				tasklists.AddRange(tsLists);
			}

			return tasklists.ToArray();
		}
		#endregion
	}
}

/*
 * Gives scheduler admin code lookups by id for services, schedules, worker pools (called task
 * groups here), tasks, execution window templates and jobs. Each table is loaded in full on first
 * use. Each public getter first calls its Ensure method. That method runs one of the outer
 * AdminDataAccess's all-rows queries through its database context and builds an in-memory map, and
 * later calls read only the map. Maps load independently, so a context reads only the tables its
 * callers ask for. Nothing here clears or reloads a map, so one TaskContext shows each table as it
 * stood when it was first read.
 */
using System.Collections.Generic;
using System.Linq;

using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Localization;
using FenteLor;
using Meldanix.Core.Scheduler;
using Meldanix.Types;
using Meldanix.Common.Core.Scheduler.Enumerations;

namespace Meldanix.Core.Scheduler.Data
{
    public partial class AdminDataAccess
    {
        /// <summary>
        /// Caches per instance, so a new TaskContext is needed to see rows changed after a table
        /// was loaded.
        /// </summary>
        public class TaskContext
        {

            /// <summary>
            /// Owner whose database context and queries feed every map below.
            /// </summary>
            private readonly AdminDataAccess _dataAccess;

            /// <summary>
            /// Each map stays null until its Ensure method first runs; null means not yet loaded,
            /// not empty.
            /// </summary>
            private Dictionary<long, schedulerservice> _id2ServiceInfo;
            private Dictionary<long, schedulerschedule> _id2ScheduleInfo;
            private Dictionary<long, schedulerworkerpool> _id2TaskGroupInfo;
            private Dictionary<long, schedulertask> _id2TaskInfo;
            private Dictionary<long, schedexecwindtemplate> _id2ExecWndInfo;
            /// <summary>
            /// Jobs grouped by owning task number; a task with no jobs has no key here.
            /// </summary>
            private Dictionary<long, List<schedulerjob>> _taskId2JobList;

            public TaskContext(AdminDataAccess dataAccess)
            {
                _dataAccess = dataAccess;
            }
            public schedulerservice GetService(long id)
            {
                EnsureServicesLoaded();
                schedulerservice service;
                if (_id2ServiceInfo.TryGetValue(id, out service))
                {
                    return service;
                }
                // An unknown id gives null rather than an exception, as in the other single-item
                // getters.
                return null;
            }

            public schedulerschedule GetSchedule(long id)
            {
                EnsureSchedulesLoaded();
                schedulerschedule schedule;
                if (_id2ScheduleInfo.TryGetValue(id, out schedule))
                {
                    return schedule;
                }
                return null;
            }

            public schedulerworkerpool GetTaskGroup(long id)
            {
                EnsureTaskGroupsLoaded();
                schedulerworkerpool taskGroup;
                if (_id2TaskGroupInfo.TryGetValue(id, out taskGroup))
                {
                    return taskGroup;
                }
                return null;
            }

            public IEnumerable<schedulerjob> GetJobsForTask(long taskId)
            {
                EnsureJobsLoaded();
                List<schedulerjob> result;
                if (_taskId2JobList.TryGetValue(taskId, out result))
                {
                    // Returns the cached list itself, not a copy, so a caller's changes would show
                    // in later calls.
                    return result;
                }
                // Gives an empty sequence, not null, for a task with no jobs or an unknown task
                // id.
                return Enumerable.Empty<schedulerjob>();
            }

            public schedulertask GetTask(long id)
            {
                EnsureTasksLoaded();
                schedulertask result;
                if (_id2TaskInfo.TryGetValue(id, out result))
                {
                    return result;
                }
                return null;
            }

            public schedexecwindtemplate GetExecWnd(long id)
            {
                EnsureExecWndsLoaded();
                schedexecwindtemplate execWnd;
                if (_id2ExecWndInfo.TryGetValue(id, out execWnd))
                {
                    return execWnd;
                }
                return null;
            }
            
            private void EnsureServicesLoaded()
            {
                if (_id2ServiceInfo == null)
                {
                    var result = _dataAccess._dbContext.Execute(_getAllServicesQuery);
                    // ToDictionary throws if two rows share a service number, so that column must
                    // be unique. The field is assigned only after the map is fully built, so a
                    // failed load leaves it null and the next call tries again.
                    _id2ServiceInfo = result.ToDictionary(x => x.GetDataObject<schedulerservice>().schedservicenum, x => x.GetDataObject<schedulerservice>());
                }
            }

            private void EnsureSchedulesLoaded()
            {
                if (_id2ScheduleInfo == null)
                {
                    var result = _dataAccess._dbContext.Execute(_getAllSchedulesQuery);
                    _id2ScheduleInfo = result.ToDictionary(x => x.GetDataObject<schedulerschedule>().schedulenum, x => x.GetDataObject<schedulerschedule>());
                }
            }

            private void EnsureTaskGroupsLoaded()
            {
                if (_id2TaskGroupInfo == null)
                {
                    var result = _dataAccess._dbContext.Execute(_getAllTaskGroupsQuery);
                    _id2TaskGroupInfo = result.ToDictionary(x => x.GetDataObject<schedulerworkerpool>().workerpoolnum, x => x.GetDataObject<schedulerworkerpool>());
                }
            }

            private void EnsureJobsLoaded()
            {
                if (_taskId2JobList == null)
                {
                    var result = _dataAccess._dbContext.Execute(_getAllJobsQuery);
                    // GroupBy keeps row order within each list. For example, job rows with task
                    // numbers 7, 9, 7 give key 7 with two jobs and key 9 with one.
                    _taskId2JobList = result.GroupBy(x => x.GetDataObject<schedulerjob>().schedtasknum, x => x.GetDataObject<schedulerjob>()).ToDictionary(x => x.Key, x => x.ToList());
                }
            }

            private void EnsureTasksLoaded()
            {
                if (_id2TaskInfo == null)
                {
                    var result = _dataAccess._dbContext.Execute(_getAllTasksQuery);
                    _id2TaskInfo = result.ToDictionary(x => x.GetDataObject<schedulertask>().schedtasknum, x => x.GetDataObject<schedulertask>());
                }
            }


            private void EnsureExecWndsLoaded()
            {
                if (_id2ExecWndInfo == null)
                {
                    var result = _dataAccess._dbContext.Execute(_getAllExecWndsQuery);
                    _id2ExecWndInfo = result.ToDictionary(x => x.GetDataObject<schedexecwindtemplate>().execwindtemplnum, x => x.GetDataObject<schedexecwindtemplate>());
                }
            }
        }
    }
}

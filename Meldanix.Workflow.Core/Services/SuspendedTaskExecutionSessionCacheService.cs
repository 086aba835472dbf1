/*
 * Keeps, for each session, a dictionary from user-interface key to a stack of suspended task
 * execution records, stored in the session's cache under one cache key. Push creates the stack for
 * a key on first use. Peek and Pop read that stack without creating it and return null when it is
 * absent or empty. GetAllForSession reads every stack in the same dictionary. The service holds no
 * fields of its own, so all state lives in the session passed to each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Meldanix.Core;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Services;
using Microsoft.Extensions.DependencyInjection;
using ISession = Meldanix.ISession;
using Session = Meldanix.Core.Session;
using ISuspendedTask = Meldanix.Workflow.Tasks.ISuspendedTask;
using SuspendedTaskExecutionSessionCacheData = Meldanix.Workflow.TaskExecution.SuspendedTaskExecutionSessionCacheData;

namespace Meldanix.Workflow.Core.Services
{
    [DependencyInjected(
        ServiceLifetime.Singleton,
        typeof(ISuspendedTaskExecutionSessionCacheService))]
    public class SuspendedTaskExecutionSessionCacheService : ISuspendedTaskExecutionSessionCacheService
    {
        public void Push(ISession session,
            Guid userInterfaceKey,
            Guid taskExecutionID,
            IQueue queue,
            ISuspendedTask suspendedTask,
            long initialTaskListID,
            IEnumerable<IWorkItem> originalWorkItems)
        {
            Guard.VerifyArgumentNotNull(session);
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(suspendedTask);
            Guard.DoNotVerify(initialTaskListID);
            Guard.DoNotVerify(originalWorkItems);

            // Passing true means the first push for a key creates its stack. Records come back
            // last-in, first-out: after pushing A then B for one key, Pop returns B, then A, then
            // null.
            GetStackByUserInterfaceKey(session, userInterfaceKey, true).Push(
                new SuspendedTaskExecutionSessionCacheData()
                {
                    UserInterfaceKey = userInterfaceKey,
                    TaskExecutionID = taskExecutionID,
                    Queue = queue,
                    SuspendedTask = suspendedTask,
                    InitialTaskListID = initialTaskListID,
                    OriginalWorkItems = originalWorkItems
                });
        }

        public SuspendedTaskExecutionSessionCacheData? Peek(
            ISession session,
            Guid userInterfaceKey)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            // Passing false keeps a read from adding an empty stack for an unknown key. The
            // session's dictionary itself is still created if missing.
            var stack = GetStackByUserInterfaceKey(session, userInterfaceKey, false);
            if (stack != null && stack.Any())
            {
                // Unlike Pop, this leaves the record on the stack, so repeated calls return the
                // same entry.
                return stack.Peek();
            }

            return null;
        }

        public SuspendedTaskExecutionSessionCacheData? Pop(
            ISession session,
            Guid userInterfaceKey)
        {
            Guard.VerifyArgumentNotNull(session,
                nameof(session));

            var stack = GetStackByUserInterfaceKey(session, userInterfaceKey, false);
            if (stack != null && stack.Any())
            {
                return stack.Pop();
            }

            return null;
        }

        private Stack<SuspendedTaskExecutionSessionCacheData> GetStackByUserInterfaceKey(
            ISession session,
            Guid userInterfaceKey,
            bool createIfNotPresent)
        {
            Guard.VerifyArgumentNotNull(session,
                nameof(session));

            // The cast requires the concrete Session type; any other ISession implementation
            // throws InvalidCastException here. The factory runs only when the cache has no entry
            // yet, so every caller shares one dictionary per session.
            var dict = ((Session)session)
                .Cache
                .GetOrAddItem<Dictionary<Guid, Stack<SuspendedTaskExecutionSessionCacheData>>>(
                    CacheKey.SuspendedTaskState,
                    () =>
                    {
                        return new Dictionary<Guid, Stack<SuspendedTaskExecutionSessionCacheData>>();
                    });

            Stack<SuspendedTaskExecutionSessionCacheData> stack;
            if (!dict.TryGetValue(userInterfaceKey, out stack))
            {
                // When creation is off and the key is absent, stack keeps the null that
                // TryGetValue assigned, and callers must check for it.
                if (createIfNotPresent)
                {
                    stack = new Stack<SuspendedTaskExecutionSessionCacheData>();
                    dict.Add(userInterfaceKey, stack);
                }
            }

            return stack;
        }

        /// <summary>
        /// As an iterator, nothing here runs, including the guard, until enumeration begins.
        /// </summary>
        public IEnumerable<SuspendedTaskExecutionSessionCacheData> GetAllForSession(ISession session)
        {
            Guard.VerifyArgumentNotNull(session,
                nameof(session));

            var dict = ((Session)session)
                .Cache
                .GetOrAddItem<Dictionary<Guid, Stack<SuspendedTaskExecutionSessionCacheData>>>(
                    CacheKey.SuspendedTaskState,
                    () =>
                    {
                        return new Dictionary<Guid, Stack<SuspendedTaskExecutionSessionCacheData>>();
                    });

            // Stacks come in dictionary order, and each stack yields from its top, the most
            // recently pushed record first.
            foreach (var stackEntry in dict)
            {
                foreach (var item in stackEntry.Value)
                {
                    yield return item;
                }
            }
        }
    }
}

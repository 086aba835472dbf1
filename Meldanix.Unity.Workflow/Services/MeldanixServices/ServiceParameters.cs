/*
 * Holds fixed parameter names as string constants, grouped in nested static classes by service
 * area. Casing varies across and within groups, for example "ID" beside "queueID" in Queue or
 * "DocumentID" beside "documentIDList" in TaskList, and an exact-text comparison treats such names
 * as different. Where a spelling is shared, such as "classID" in Queue, TaskList and Workflow, the
 * constants are equal strings whichever class they are read from.
 */
using Meldanix.Types;
using System.Collections.Generic;

namespace Meldanix.Unity.Workflow.Services.MeldanixServices
{
    internal static class ServiceParameters
    {
        #region ApiTask

        internal static class ApiTask
        {
            public const string apiTaskID = "apiTaskID";
            public const string json = "json";
        }

        #endregion ApiTask


        #region Lifecycle

        internal static class Lifecycle
        {
            public const string id = "id";
            public const string item = "item";
            /// <summary>
            /// The identifier is spelled "lifeCycleid" but its value is "lifeCycleID", the same
            /// text as Workflow.lifeCycleID, and the value is what callers receive.
            /// </summary>
            public const string lifeCycleid= "lifeCycleID";
            public const string list = "list";
            public const string name = "name";
        }

        #endregion Lifecycle


        #region PropBag

        internal static class PropBag
        {
            public const string id = "id";
            public const string key = "key";
            public const string userInterfaceKey = "userInterfaceKey";
        }

        #endregion PropBag


        #region Queue

        internal static class Queue
        {
            public const string allDocuments = "allDocuments";
            public const string classID = "classID";
            public const string contentType = "contentType";
            public const string count = "count";
            public const string destinationQueueID= "destinationQueueID";
            public const string documentID = "documentID";
            public const string documentQuery = "documentQuery";
            public const string ID = "ID";
            public const string ignoreAutoFeed = "ignoreAutoFeed";
            public const string list = "list";
            /// <summary>
            /// "maxDocs" and "maxDocuments" are two distinct strings, so the one chosen must match
            /// the name the receiving call expects.
            /// </summary>
            public const string maxDocs = "maxDocs";
            public const string maxDocuments = "maxDocuments";
            public const string prID = "prID";
            public const string queueID = "queueID";
            public const string results = "results";
            public const string retrieveKeywords = "retrieveKeywords";
            public const string retrieveNotes = "retrieveNotes";
            public const string retrieveRevisions = "retrieveRevisions";
            public const string unassignedDocuments = "unassignedDocuments";
            public const string userDocuments = "userDocuments";
            public const string userID = "userID";
            public const string workitemID = "workitemID";
        }

        #endregion Queue


        #region TaskList

        internal static class TaskList
        {
            public const string classID = "classID";
            public const string contentType = "contentType";
            public const string DocumentID = "DocumentID";
            public const string documentIDList = "documentIDList";
            /// <summary>
            /// "ID" and "taskListID" are separate names here, so one cannot stand in for the other.
            /// </summary>
            public const string ID = "ID";
            public const string queueID = "queueID";
            public const string taskListID = "taskListID";
        }

        #endregion TaskList


        #region Workflow

        internal static class Workflow
        {
            public const string classID = "classID";
            public const string contentType = "contentType";
            public const string documentID = "documentID";
            public const string documentTypeID = "documentTypeID";
            public const string item = "item";
            public const string itemID = "itemID";
            public const string lifeCycleID = "lifeCycleID";
            public const string list = "list";
            public const string queueID = "queueID";
            public const string queueName = "queueName";
            /// <summary>
            /// The "item" and "list" values in this class are the same text as the Lifecycle
            /// constants of those names, and "list" also matches Queue.list.
            /// </summary>
            public const string removeAssignments = "removeAssignments";
        }

        #endregion Workflow


    }
}

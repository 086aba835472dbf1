using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Scheduler;
using Meldanix.Common.Core.Workflow;
using Meldanix.Configuration.Repository.Server;
using Meldanix.Data;
using Meldanix.Public;
using Meldanix.Public.Generic;
using Meldanix.Services.Client;
using Meldanix.Types;
using Meldanix.Workflow;
using Meldanix.Workflow.Cca;
using Meldanix.Workflow.Cca.Api;
using Meldanix.Workflow.Cca.Api.SystemIssues;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Shared.WAM;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MigrationProgressInfo = Meldanix.Workflow.Cca.Api.Migrations.ProgressInfo;

namespace Meldanix.Configuration.Repository.ServerMethods.SOAImpl
{
    /// <summary>
    /// Client-side implementation of the workflow server methods. Each call builds a Request for
    /// the studio service provider and maps the server's Response fields onto .NET types.
    /// </summary>
    public class WorkflowServerMethodsImpl : IWorkflowServerMethods
    {
        private readonly AppServerConnection _connection;
        private readonly ServerMethodsImpl _serverMethods;

        internal WorkflowServerMethodsImpl(AppServerConnection connection, ServerMethodsImpl serverMethods)
        {
            _connection = connection;
            _serverMethods = serverMethods;
        }

        #region IWorkflowServerMethods Members


        public bool IsApprovalProcessInUse(long processID)
        {

            Request request = new Request
            {
                ServiceProvider = "OnBase\\Studio",
                Name = "Workflow\\ApprovalManagement\\IsApprovalProcessInUse"
            };
            request.AddParameter("ProcessID", processID);

            Response response = _serverMethods.ExecuteRequest(request);
            // InvariantCulture makes the conversion independent of the client's regional settings.
            return Convert.ToBoolean(response["InUse"], CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Try to lock a LifeCycle
        /// </summary>
        /// <param name="lifeCycleID">LifeCycle ID</param>
        /// <param name="checkPassword">Indicates whether LifeCycle password is checked</param>
        /// <param name="password">Chosen LifeCycle password</param>
        /// <param name="lockedByUser">Username of the user that has locked this LifeCycle</param>
        /// <param name="lockedTime">Time this LifeCycle was locked</param>
        /// <returns>True if lock was successful</returns>
        public bool TryLockLifeCycle(long lifeCycleID, bool checkPassword, string password, out string lockedByUser,
            out DateTime lockedTime)
        {
            Request request = new Request
            {
                ServiceProvider = "OnBase\\Studio",
                Name = "Workflow\\LifeCycles\\TryGetLifeCycleLock"
            };

            request.AddParameter("LifeCycleID", lifeCycleID);
            request.AddParameter("CheckPassword", checkPassword);
            // The Password parameter is left out entirely when the password is null, empty or
            // whitespace, so the server sees no password rather than an empty one.
            if (!string.IsNullOrWhiteSpace(password))
            {
                // By using Base64 encoding, the ASCII code for any special characters will be translated, 
                // secondarily Unicode is expected for password characters.
                request.AddParameter("Password",
                    Convert.ToBase64String(System.Text.Encoding.Unicode.GetBytes(password)));
            }

            Response response = null;
            try
            {
                response = _serverMethods.ExecuteRequest(request);
            }
            catch (Exception thrownException)
            {
                //Check for a more specific error code.
                string errCode;
                // Only these three error codes are mapped to typed exceptions. Any other failure,
                // with or without an error code, is rethrown unchanged by the throw below.
                if (RepositoryUtils.TryGetErrorCodeForServiceException(thrownException, out errCode))
                {
                    if (string.Equals(errCode, "INVALID_LC_CONFIG_LOCKING_PASSWORD", StringComparison.Ordinal))
                    {
                        throw new InvalidLifeCycleConfigLockingPasswordException(thrownException);
                    }
                    else if (string.Equals(errCode, "UNSUPPORTED_LC_CONFIG_LOCKING_PASSWORD_FORMAT",
                                 StringComparison.Ordinal))
                    {
                        throw new UnsupportedLifeCycleConfigurationLockingPasswordException(thrownException);
                    }
                    else if (string.Equals(errCode, "REPOSITORY_ITEM_DOES_NOT_EXIST", StringComparison.Ordinal))
                    {
                        // The item type is passed as WFLifeCycle,
                        // together with the lifecycle id that failed.
                        throw new RepositoryItemNotFoundException(RepositoryItemType.WFLifeCycle, lifeCycleID,
                            thrownException);
                    }
                }

                // A bare throw keeps the original stack trace of the service exception.
                throw;
            }

            //Pull the output parameters from the server
            bool lockAcquired = Convert.ToBoolean(response["lockAcquired"]);
            // lockedByUser and lockedTime are read from the response only when the lock was
            // refused. When the lock is acquired they are always string.Empty and
            // DateTime.MinValue.
            lockedByUser = (lockAcquired) ? string.Empty : Convert.ToString(response["lockedByUserName"]);
            lockedTime = (lockAcquired)
                ? DateTime.MinValue
                : Meldanix.Public.Utility.EpochToDateTime(Convert.ToInt64(response["lockedDateTime"]));

            return lockAcquired;
        }

        /// <summary>
        /// Release the lock on the LifeCycle
        /// </summary>
        /// <param name="lifeCycleID">The ID of the LifeCycle to release</param>
        public void ReleaseLifeCycleLock(long lifeCycleID)
        {
            Request request = new Request
                { ServiceProvider = "OnBase\\Studio", Name = "Workflow\\LifeCycles\\ReleaseLifeCycleLock" };

            request.AddParameter("LifeCycleID", lifeCycleID);
            _serverMethods.ExecuteRequest(request);
        }

        /// <summary>
        /// Set the LifeCycle configuration locking password for a given LifeCycle 
        /// </summary>
        /// <param name="lifeCycleID">LifeCycle ID</param>
        /// <param name="password">Password to set for the LifeCycle</param>
        /// <param name="errorMsg">If the LifeCycle configuration locking password was not able to be set, returns the relevant error message</param>
        /// <returns>True if the password was set, False if it was not</returns>
        public bool SetLifeCycleConfigurationLockingPassword(long lifeCycleID, string password, out string errorMsg)
        {
            Request request = new Request
            {
                ServiceProvider = "OnBase\\Studio",
                Name = "Workflow\\LifeCycles\\SetLifeCycleConfigurationLockingPassword"
            };

            request.AddParameter("LifeCycleID", lifeCycleID);
            // Unlike TryLockLifeCycle, this call always encodes the password. A null password
            // makes Encoding.GetBytes throw ArgumentNullException before any request is sent.
            request.AddParameter("Password", Convert.ToBase64String(System.Text.Encoding.Unicode.GetBytes(password)));

            Response response = _serverMethods.ExecuteRequest(request);

            bool success = Convert.ToBoolean(response["Success"]);

            // errorMsg is set from the server only on failure and only when the server supplied a
            // message. In every other case it is string.Empty, so it is never null on return.
            if (!success && response["ErrorMessage"] != null)
            {
                errorMsg = response["ErrorMessage"].ToString();
                return success;
            }

            errorMsg = string.Empty;
            return success;
        }

        /// <summary>
        /// Change an existing LifeCycle configuration locking password
        /// </summary>
        /// <param name="lifeCycleID">LifeCycle ID</param>
        /// <param name="oldPassword">Current/unencrypted password</param>
        /// <param name="newPassword">New/unencrypted password</param>
        /// <param name="errorMessage">Variable storing login failed message</param>
        /// <returns></returns>
        public bool ChangeLifeCycleConfigurationLockingPassword(long lifeCycleID, string oldPassword,
            string newPassword, out string errorMessage)
        {
            Request request = new Request
            {
                ServiceProvider = "OnBase\\Studio",
                Name = "Workflow\\LifeCycles\\ChangeLifeCycleConfigurationLockingPassword"
            };

            request.AddParameter("LifeCycleID", lifeCycleID);
            // Both passwords use the same UTF-16 plus Base64 encoding as TryLockLifeCycle. A null
            // old or new password throws before any request is sent.
            request.AddParameter("OldPassword",
                Convert.ToBase64String(System.Text.Encoding.Unicode.GetBytes(oldPassword)));
            request.AddParameter("NewPassword",
                Convert.ToBase64String(System.Text.Encoding.Unicode.GetBytes(newPassword)));

            // errorMessage is assigned before the try block so that the out parameter is set on
            // every path that returns.
            errorMessage = string.Empty;

            try
            {
                Response response = _serverMethods.ExecuteRequest(request);

                bool success = Convert.ToBoolean(response["Success"]);

                if (!success && response["ErrorMessage"] != null)
                {
                    errorMessage = response["ErrorMessage"].ToString();
                }

                return success;
            }
            catch (Exception thrownException)
            {
                //Check for a more specific error code.
                string errCode;
                // Only INVALID_LC_CONFIG_LOCKING_PASSWORD is turned into a typed exception here.
                // Other failures are not rethrown, and the method returns false.
                if (RepositoryUtils.TryGetErrorCodeForServiceException(thrownException, out errCode))
                {
                    if (string.Equals(errCode, "INVALID_LC_CONFIG_LOCKING_PASSWORD", StringComparison.Ordinal))
                    {
                        throw new InvalidLifeCycleConfigLockingPasswordException(thrownException);
                    }
                }
            }

            // Reached only after the server call has thrown an exception that was not mapped to
            // InvalidLifeCycleConfigLockingPasswordException.
            return false;
        }

        /// <summary>
        /// Remove a LifeCycle configuration locking password
        /// </summary>
        /// <param name="lifeCycleID">LifeCycle ID</param>
        /// <param name="password">Current/unencrypted password</param>
        public void RemoveLifeCycleConfigurationLockingPassword(long lifeCycleID, string password)
        {
            Request request = new Request
            {
                ServiceProvider = "OnBase\\Studio",
                Name = "Workflow\\LifeCycles\\RemoveLifeCycleConfigurationLockingPassword"
            };

            request.AddParameter("LifeCycleID", lifeCycleID);
            // This call sends the CurrentPassword parameter as given. Nothing encodes it the way
            // the other password calls do.
            request.AddParameter("CurrentPassword", password);

            try
            {
                _serverMethods.ExecuteRequest(request);
            }
            catch (Exception thrownException)
            {
                //Check for a more specific error code.
                string errCode;
                // Only INVALID_LC_CONFIG_LOCKING_PASSWORD surfaces as an exception from this
                // method. Other failures do not reach the caller.
                if (RepositoryUtils.TryGetErrorCodeForServiceException(thrownException, out errCode))
                {
                    if (string.Equals(errCode, "INVALID_LC_CONFIG_LOCKING_PASSWORD", StringComparison.Ordinal))
                    {
                        throw new InvalidLifeCycleConfigLockingPasswordException(thrownException);
                    }
                }
            }
        }

        /// <summary>
        /// Check if LifeCycle configuration locked
        /// </summary>
        /// <param name="lifeCycleID">LifeCycle ID</param>
        public bool IsLifeCycleConfigurationLocked(long lifeCycleID)
        {
            Request request = new Request
            {
                ServiceProvider = "OnBase\\Studio",
                Name = "Workflow\\LifeCycles\\IsLifeCycleConfigurationLocked"
            };

            request.AddParameter("LifeCycleID", lifeCycleID);

            Response response = _serverMethods.ExecuteRequest(request);

            return Convert.ToBoolean(response["IsLocked"]);
        }

        /// <summary>
        /// Is the LifeCycle used in workflow
        /// </summary>
        /// <param name="lifeCycleID">LifeCycle ID</param>
        /// <returns>True if the LifeCycle could be used in runtime (i.e. registration could be completed for this LifeCycle)</returns>
        public bool IsLifeCycleUsedInWorkflow(long lifeCycleID)
        {
            // The same server request name serves both the lifecycle check and the queue check.
            // Which one runs depends only on whether the request carries LifeCycleID or QueueID.
            Request request = new Request
            {
                ServiceProvider = "OnBase\\Studio",
                Name = "Workflow\\IsUsedInWorkflow"
            };

            request.AddParameter("LifeCycleID", lifeCycleID);

            Response response = _serverMethods.ExecuteRequest(request);

            return Convert.ToBoolean(response["InUse"]);
        }

        /// <summary>
        /// Does the LifeCycle have any current workflow items
        /// </summary>
        /// <param name="lifeCycleID">LifeCycle ID</param>
        /// <returns>True if there are items currently in the queue(s) waiting to be worked</returns>
        public bool LifeCycleHasItemsOwned(long lifeCycleID)
        {
            Request request = new Request
            {
                ServiceProvider = "OnBase\\Studio",
                Name = "Workflow\\LifeCycleHasItemsOwned"
            };

            request.AddParameter("LifeCycleID", lifeCycleID);

            Response response = _serverMethods.ExecuteRequest(request);

            return Convert.ToBoolean(response["hasItems"]);
        }

        /// <summary>
        /// Check whether a queue is used in workflow
        /// </summary>
        /// <param name="queueID">Queue ID</param>
        /// <returns>True if the queue is registered in workflow</returns>
        public bool IsQueueUsedInWorkflow(long queueID)
        {
            Request request = new Request
            {
                ServiceProvider = "OnBase\\Studio",
                Name = "Workflow\\IsUsedInWorkflow"
            };

            request.AddParameter("QueueID", queueID);

            Response response = _serverMethods.ExecuteRequest(request);

            return Convert.ToBoolean(response["InUse"]);
        }

        /// <summary>
        /// Gets the number of items assigned to each member id in the list
        /// </summary>
        /// <param name="queueID">Queue id to look in</param>
        /// <param name="isUnity">Whether the member list came from Unity Forms</param>
        /// <param name="queueTypeFlags">The QueueType flags</param>
        /// <param name="memberIdList">List of user or role ids</param>
        /// <param name="memberId2Count">Number of items assigned indexed by member id</param>
        public void GetLbWorkCountAssignedToMembers(long queueID, bool isUnity, long queueTypeFlags,
            IEnumerable<long> memberIdList, out Dictionary<long, long> memberId2Count)
        {
            Request request = new Request
            {
                ServiceProvider = "OnBase\\Studio",
                Name = "Workflow\\GetLbWorkCountAssignedToMembers"
            };

            request.AddParameter("queueID", queueID);
            // The server parameter is named isGeneric, and the isUnity flag is sent under that
            // name.
            request.AddParameter("isGeneric", isUnity);
            request.AddParameter("queueTypeFlag", queueTypeFlags);
            // Each id becomes an Element named "ID" whose "ID" property holds the value. An empty
            // member list sends an empty list.
            ElementList elements =
                memberIdList.Select(o => new Element("ID") { ["ID"] = o }).ToElementList<Element>();
            request.AddParameter("memberIDList", elements);
            Response response = _serverMethods.ExecuteRequest(request);
            ElementList itemCountList = (ElementList)response.Parameters.AccessList("result");
            memberId2Count = new Dictionary<long, long>();

            // The result comes from the server's list, not from the ids the caller passed. An id
            // the server does not return is missing from the dictionary rather than present with
            // 0, and a repeated id keeps its last count.
            foreach (var countElement in itemCountList)
            {
                long itemId = Convert.ToInt64(countElement["ID"]);
                long count = Convert.ToInt64(countElement["Count"]);
                // Assigning through the indexer, not calling Add, means a duplicate id in the
                // response overwrites the earlier entry instead of throwing.
                memberId2Count[itemId] = count;
            }
        }

        /// <summary>
        /// Gets the number of items owned by per user in the user list
        /// </summary>
        /// <param name="queueID">Queue id to look in</param>
        /// <param name="isUnity">Whether the user list came from Unity Forms</param>
        /// <param name="userIdList">List of user ids</param>
        /// <param name="userId2Count">Number of items assigned indexed by user id</param>
        public void DoUsersOwnItemsInQueue(long queueID, bool isUnity, IEnumerable<long> userIdList,
            out Dictionary<long, long> userId2Count)
        {
            Request request = new Request
            {
                ServiceProvider = "OnBase\\Studio", Name = "Workflow\\GetOwnedItemsCountInQueueByUser"
            };

            request.AddParameter("queueID", queueID);
            request.AddParameter("isGeneric", isUnity);
            // The list is built the same way as in GetLbWorkCountAssignedToMembers, one "ID"
            // element per user id.
            ElementList elements =
                userIdList.Select(o => new Element("ID") { ["ID"] = o }).ToElementList<Element>();
            request.AddParameter("userIDList", elements);
            Response response = _serverMethods.ExecuteRequest(request);
            ElementList itemCountList = (ElementList)response.Parameters.AccessList("result");
            userId2Count = new Dictionary<long, long>();

            foreach (var countElement in itemCountList)
            {
                long itemId = Convert.ToInt64(countElement["ID"]);
                long count = Convert.ToInt64(countElement["Count"]);
                // As with the member counts, only ids returned by the server appear, and a
                // duplicate id keeps its last count.
                userId2Count[itemId] = count;
            }
        }

        /// <summary>
        /// Gets the number of items owned by per user in the user list
        /// </summary>
        /// <param name="lifeCycleID">LifeCycle id to look in</param>
        /// <param name="isUnity">Whether the user list came from Unity Forms</param>
        /// <param name="userIdList">List of user ids</param>
        /// <param name="userId2Count">Number of items assigned indexed by user id</param>
        public void DoUsersOwnItemsInLifeCycle(long lifeCycleID, bool isUnity, IEnumerable<long> userIdList,
            out Dictionary<long, long> userId2Count)
        {
            Request request = new Request
            {
                ServiceProvider = "OnBase\\Studio", Name = "Workflow\\GetOwnedItemsCountInLCByUser"
            };

            request.AddParameter("lifeCycleID", lifeCycleID);
            request.AddParameter("isGeneric", isUnity);
            ElementList elements =
                userIdList.Select(o => new Element("ID") { ["ID"] = o }).ToElementList<Element>();
            request.AddParameter("userIDList", elements);
            Response response = _serverMethods.ExecuteRequest(request);
            ElementList itemCountList = (ElementList)response.Parameters.AccessList("result");
            userId2Count = new Dictionary<long, long>();

            foreach (var countElement in itemCountList)
            {
                long itemId = Convert.ToInt64(countElement["ID"]);
                long count = Convert.ToInt64(countElement["Count"]);
                // Only users the server returns appear in the dictionary, and the indexer lets a
                // duplicate id overwrite the earlier one.
                userId2Count[itemId] = count;
            }
        }

        /// <summary>
        /// Update references to LifeCycle and Queue Ids in Things that aren't updated during normal config saves
        /// </summary>
        /// <param name="ignoreItemsInLifeCycleID">Optional. Items in the LifeCycle that have the specified ID will not be updated</param>
        /// <param name="oldId2NewID">Old ID to new ID</param>
        /// <returns>True if stored references succesfully updated, false if no references updates were made</returns>
        public bool UpdateReferencesToLifeCycleAndQueues(long ignoreItemsInLifeCycleID,
            Dictionary<ItemID, ItemID> oldId2NewID)
        {
            Request request = new Request
            {
                ServiceProvider = "OnBase\\Studio",
                Name = "Workflow\\UpdateReferencesToLifeCycleAndQueues"
            };

            request.AddParameter("IgnoreLifeCycleID", ignoreItemsInLifeCycleID);

            ElementList elementList = new ElementList("ID");

            // Each old-to-new pair is sent as one element whose Key and Value are the serialized
            // ItemIDs. An empty dictionary still sends the request with an empty list.
            foreach (KeyValuePair<ItemID, ItemID> i in oldId2NewID)
            {
                Element element = new Element();
                element["Key"] = i.Key.ToElement();
                element["Value"] = i.Value.ToElement();

                // AddFast appends each pair to the list in the dictionary's enumeration order.
                elementList.AddFast(element);
            }

            request.AddParameter("OldId2NewId", elementList);

            Response response = _serverMethods.ExecuteRequest(request);

            return Convert.ToBoolean(response["result"]);
        }

        /// <summary>
        /// Archive a (Workflow) document on the server
        /// </summary>
        /// <param name="docTypeID">Document type id for document</param>
        /// <param name="fileType">How the document is stored in the repository (files, blobs, etc.)</param>
        /// <param name="fileExtension">File extensions document will be stored as in repository</param>
        /// <param name="contents">Stream of document contents</param>
        /// <param name="description">Description of Document</param>
        /// <returns>Id of newly archived document</returns>
        public async Task<long> ArchiveDocumentAsync(long docTypeID, FileTypes fileType, string fileExtension,
            Stream contents, string description)
        {
            // The same StreamedFile instance goes to BeginUploadFile, the upload process and
            // ArchiveDocument, so its Id ties all three steps to one server-side file. Creating a
            // new StreamedFile for any step would break that link.
            StreamedFile sf = new Meldanix.Types.StreamedFile(contents);
            //First, have the server 'begin upload' so that we have an object to pump data continuously in to, 
            //Meldanix's upload and download process use the same ID's for conversations, and this is necessary (apparently)
            //  so that all of the servers streaming fcns are setup for the file.
            Request beginUpload = new Request
            {
                ServiceProvider = "OnBase\\Studio", Name = "Repository\\BeginUploadFile"
            };

            beginUpload.AddParameter("file", sf);
            // The begin-upload step has to finish before streaming starts, because the upload
            // process addresses the server file by sf.Id.
            await _connection.ExecuteLongRunningRequestAsync(beginUpload).ConfigureAwait(false);
            //Use the SDK to stream the document
            using (FileUploadProgressProcess uploadProcess =
                   new FileUploadProgressProcess(sf.Id, contents, new byte[10240], null))
            {
                // This upload runs synchronously inside the async method and blocks the calling
                // thread until the whole stream is sent. The 10240-byte buffer is the chunk size,
                // so a 25,000-byte document goes up as chunks of 10240, 10240 and 4520 bytes.
                uploadProcess.Process(_connection.ServiceClient, _connection.SessionID);
            }

            //Now that the file is streamed to the server, have the server archive it
            Request archiveDocument = new Request
            {
                ServiceProvider = "OnBase\\Studio", Name = "Workflow\\ArchiveDocument"
            };

            // The archive request is sent only after the upload using block has ended, so the
            // server already holds the complete contents when it archives them.
            archiveDocument.AddParameter("docTypeID", docTypeID);
            // The enum value is sent as a long. Reordering or renumbering FileTypes would change
            // what the server receives.
            archiveDocument.AddParameter("fileTypeID", (long)fileType);
            archiveDocument.AddParameter("description", description);
            archiveDocument.AddParameter("file", sf);
            archiveDocument.AddParameter("extension", fileExtension);

            Response response = await _connection.ExecuteRequestAsync(archiveDocument).ConfigureAwait(false);

            return Convert.ToInt64(response["result"]);
        }

        /// <summary>
        /// Archive a (Workflow) document on the server
        /// </summary>
        /// <param name="docTypeID">Document type id for document</param>
        /// <param name="fileType">How the document is stored in the repository (files, blobs, etc.)</param>
        /// <param name="fileExtension">File extensions document will be stored as in repository</param>
        /// <param name="contents">Stream of document contents</param>
        /// <param name="description">Description of Document</param>
        /// <returns>Id of newly archived document</returns>
        public long ArchiveDocument(long docTypeID, FileTypes fileType, string fileExtension, Stream contents,
            string description)
        {
            // The synchronous overload always throws. Callers have to use ArchiveDocumentAsync.
            throw new InvalidOperationException();
        }

        /// <summary>
        /// Get information about a document
        /// </summary>
        /// <param name="documentHandle">Handle/ID of the document</param>
        /// <param name="wfGeneratorID">ID of the item in workflow setting off the search</param>
        /// <returns>Information about a document</returns>
        public GetDocumentInformationResults GetDocumentInformation(long documentHandle, long wfGeneratorID)
        {
            Request request = new Request
            {
                ServiceProvider = "OnBase\\Studio",
                Name = "Workflow\\GetDocumentInformation"
            };

            request.AddParameter("documentHandle", documentHandle);
            request.AddParameter("wfGeneratorID", wfGeneratorID);

            Response response = _connection.ExecuteRequest(request);

            return new GetDocumentInformationResults
            {
                DocumentExists = Convert.ToBoolean(response["documentExists"]),
                UserHasPermissions = Convert.ToBoolean(response["userHasPermissions"]),
                Name = Convert.ToString(response["name"]),
                Description = Convert.ToString(response["description"])
            };
        }

        /// <summary>
        /// Given a SQL snippet, return the resulting users/roles by simulating runtime factors.
        /// </summary>
        /// <param name="sql">SQL snippet to test</param>
        /// <param name="tokensToValues">Token/Value pairs to replace in the SQL snippet while testing</param>
        /// <returns>The users/roles found in the SQL snippet</returns>
        public Task<TestApprovalRoleSQLResults> TestApprovalRoleSQLAsync(string sql, Dictionary<ApprovalRoleSQLParam, string> tokensToValues, CancellationToken cancellation)
        {
            // Passing string.Empty as the connection string selects the overload without a data
            // source, and the request still carries the ConnectionString parameter.
            return TestApprovalRoleSQLAsync(string.Empty, sql, tokensToValues, cancellation);
        }

        /// <summary>
        /// Given a SQL snippet, return the resulting users/roles by simulating runtime factors.
        /// </summary>
        /// <param name="connectionString">Data Source connection string</param>
        /// <param name="sql">SQL snippet to test</param>
        /// <param name="tokensToValues">Token/Value pairs to replace in the SQL snippet while testing</param>
        /// <returns>The users/roles found in the SQL snippet</returns>
        public async Task<TestApprovalRoleSQLResults> TestApprovalRoleSQLAsync(string connectionString, string sql, Dictionary<ApprovalRoleSQLParam, string> tokensToValues, CancellationToken cancellation)
        {
            Request request = new Request
            {
                ServiceProvider = "OnBase\\Studio",
                Name = "Workflow\\TestApprovalRoleSQL"
            };

            request.AddParameter("ConnectionString", connectionString);

            request.AddParameter("SQL", sql);

            var tokenToValue = new ElementList();
            foreach (var i in tokensToValues)
            {
                var element = new Element();
                element.SetProperty("Token", i.Key.Token);
                // The DataType enum is cast first to int and then to long, so the server receives
                // its underlying numeric value as an Int64.
                element.SetProperty("DataType", (long)(int)i.Key.DataType);
                element.SetProperty("ColumnLength", i.Key.ColumnLength);
                element.SetProperty("Value", i.Value);
                tokenToValue.Add(element);
            }

            request.AddParameter("TokenToValue", tokenToValue);

            // Passing null for the progress argument means this long-running request reports no
            // progress.
            var response = await _serverMethods.ExecuteBeginEndRequestAsync(request, cancellation, null)
                .ConfigureAwait(false);

            return new TestApprovalRoleSQLResults(response.Parameters.AccessElement("Results") as Element);
        }

        /// <summary>
        /// Add/Move Work Items
        /// </summary>
        /// <param name="config">Add/Move Work Item Configuration</param>
        /// <param name="cancellation">Cancellation Token</param>
        /// <param name="progress">Progress</param>
        /// <returns></returns>
        public async Task<WorkItemManagementResults> AddMoveWorkItemsAsync(AddMoveWorkItemsConfiguration config,
            CancellationToken cancellation, IProgress<WorkItemsProgressInfo> progress)
        {
            Meldanix.Types.Request request = new Meldanix.Types.Request
            {
                ServiceProvider = "OnBase\\Studio",
                Name = "Workflow\\AddMoveWorkItems"
            };
            request.AddParameter("Configuration", config.ToElement());
            // Each server progress element is wrapped in a WorkItemsProgressInfo. The
            // null-conditional operator lets callers pass null progress. Progress<T> raises its
            // callback on the synchronization context that was captured when it was constructed.
            var response = await _serverMethods.ExecuteBeginEndRequestAsync(request, cancellation, new Progress<Element>(ele =>
            {
                progress?.Report(new WorkItemsProgressInfo(ele));
            }))
                .ConfigureAwait(false);

            return new WorkItemManagementResults(response.Parameters.AccessElement("Result") as Element);
        }

        /// <summary>
        /// Remove Work Items
        /// </summary>
        /// <param name="config">Remove Work Item Configuration</param>
        /// <param name="cancellation">Cancellation Token</param>
        /// <param name="progress">Progress</param>
        /// <returns></returns>
        public async Task<WorkItemManagementResults> RemoveWorkItemsAsync(RemoveWorkItemsConfiguration config,
            CancellationToken cancellation, IProgress<WorkItemsProgressInfo> progress)
        {
            Meldanix.Types.Request request = new Meldanix.Types.Request
            {
                ServiceProvider = "OnBase\\Studio",
                Name = "Workflow\\RemoveWorkItems"
            };
            request.AddParameter("Configuration", config.ToElement());
            // This uses the same progress wrapping as AddMoveWorkItemsAsync. A null progress is
            // accepted.
            var response = await _serverMethods.ExecuteBeginEndRequestAsync(request, cancellation,
                new Progress<Element>(ele =>
                {
                    progress?.Report(new WorkItemsProgressInfo(ele));
                }))
                .ConfigureAwait(false);

            return new WorkItemManagementResults(response.Parameters.AccessElement("Result") as Element);
        }

        /// <summary>
        /// Get verification report file contents
        /// </summary>
        /// <param name="reportDocumentID">Verification report document id</param>
        /// <returns>Verification report file contents</returns>
        public async Task<string> GetVerificationReportAsync(long reportDocumentID)
        {
            Request request = new Request
            {
                ServiceProvider = "OnBase\\Studio",
                Name = "Workflow\\GetVerificationReport"
            };
            request.AddParameter("ID", reportDocumentID);

            Response response =
                await _serverMethods.ExecuteLongRunningServiceRequestAsync(request).ConfigureAwait(false);

            // When the response has no streamed file, the method returns an empty string instead
            // of throwing.
            StreamedFile file = response.GetStreamedFile("StreamedFile") as StreamedFile;

            if (file != null)
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    // The download uses a 100 KB buffer (1024 × 100 = 102,400 bytes) and writes
                    // into memory, so the whole report is held in memory.
                    var process = new FileDownloadProcess(file.Id, ms, new byte[1024 * 100], false);
                    // The empty handler subscribes to FileDownloadProgress but does nothing with
                    // the events.
                    process.FileDownloadProgress += (a) =>
                    {
                    };

                    await _serverMethods.ExecuteProcessAsync(process).ConfigureAwait(false);

                    // The stream has to be rewound after the download, which leaves the position
                    // at the end. Without the Seek, ReadToEnd would return an empty string.
                    ms.Seek(0, SeekOrigin.Begin);
                    // StreamReader detects a byte order mark if there is one and otherwise reads
                    // the bytes as UTF-8. It also disposes the MemoryStream when it is disposed.
                    using (StreamReader sr = new StreamReader((ms)))
                    {
                        return sr.ReadToEnd();
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Get verification report file contents
        /// </summary>
        /// <param name="reportDocumentID">Verification report document id</param>
        /// <returns>Verification report file contents</returns>
        public string GetVerificationReport(long reportDocumentID)
        {
            // The synchronous overload always throws. Use GetVerificationReportAsync.
            throw new InvalidOperationException();
        }

        /// <summary>
        /// Convert timers to/from Legacy sam
        /// </summary>
        /// <param name="toUnitySchedulerTimerIds">Timer ids to convert from Legacy to a Unity Scheduler Required Process</param>
        /// <param name="toLegacySchedulerTimerIds">Timer ids to convert from Unity Scheduler to Required Process</param>
        /// <param name="createUnitySchedulerTasks"></param>
        public async Task<string> ConvertTimersAsync(IEnumerable<long> toUnitySchedulerTimerIds, IEnumerable<long> toLegacySchedulerTimerIds, bool createUnitySchedulerTasks, CancellationToken cancellation, IProgress<TimerConversionProgressInfo> progress)
        {
            Request request = new Request
            {
                ServiceProvider = "OnBase\\Studio",
                Name = "Workflow\\ConvertTimersAsync"
            };
            // Both id lists are always sent, and an empty enumerable produces an empty element
            // list.
            request.AddParameter("ToUnityIdList", ElementListUtils.ConvertInt64ListToElementList(toUnitySchedulerTimerIds));
            request.AddParameter("ToLegacyIdList", ElementListUtils.ConvertInt64ListToElementList(toLegacySchedulerTimerIds));
            request.AddParameter("CreateUnityTasks", createUnitySchedulerTasks);

            var response =
                await _serverMethods.ExecuteBeginEndRequestAsync(request, cancellation, new Progress<Meldanix.Types.Element>(ele =>
                {
                    progress?.Report(new TimerConversionProgressInfo(ele));
                }))
                    .ConfigureAwait(false);
            return Convert.ToString(response["Results"]);
        }

        /// <summary>
        /// Get Unity Scheduler Tasks for a given timer ID
        /// </summary>
        /// <param name="timerId">Timer ID</param>
        public IEnumerable<WFTaskInfo> GetUnitySchedulerTasksForTimer(long timerId, CancellationToken cancellation)
        {
            // The synchronous overload always throws. Use GetUnitySchedulerTasksForTimerAsync.
            throw new InvalidOperationException();
        }

        /// <summary>
        /// Get Unity Scheduler Tasks for a given timer ID
        /// </summary>
        /// <param name="timerId">Timer ID</param>
        public async Task<IEnumerable<WFTaskInfo>> GetUnitySchedulerTasksForTimerAsync(long timerId, CancellationToken cancellation)
        {
            Request request = new Request
            {
                ServiceProvider = "OnBase\\Studio",
                Name = "Workflow\\GetUnitySchedulerTasksForTimer"
            };
            request.AddParameter("TimerID", timerId);

            // The cancellation token is accepted but is not passed to this request.
            Response response = await _serverMethods.ExecuteRequestAsync(request).ConfigureAwait(false);

            ElementList taskList = (ElementList)response.Parameters.AccessList("List");

            List<WFTaskInfo> tasks = new List<WFTaskInfo>();

            foreach (Element taskElement in taskList)
            {
                tasks.Add(new WFTaskInfo(taskElement));
            }

            return tasks;
        }

        /// <summary>
        /// Get Schedules for a given Unity Scheduler Task
        /// </summary>
        /// <param name="timerId">Task ID</param>
        public IEnumerable<WFScheduleInfo> GetUnitySchedulesForTask(long timerId, CancellationToken cancellation)
        {
            // The synchronous overload always throws. Use GetUnitySchedulesForTaskAsync.
            throw new InvalidOperationException();
        }

        /// <summary>
        /// Get Schedules for a given Unity Scheduler Task
        /// </summary>
        /// <param name="taskId">Task ID</param>
        public async Task<IEnumerable<WFScheduleInfo>> GetUnitySchedulesForTaskAsync(long taskId, CancellationToken cancellation)
        {
            Request request = new Request
            {
                ServiceProvider = "OnBase\\Studio",
                Name = "Workflow\\GetUnitySchedulesForTask"
            };
            request.AddParameter("TaskID", taskId);

            // The cancellation token is accepted but is not passed to this request.
            Response response = await _serverMethods.ExecuteRequestAsync(request).ConfigureAwait(false);

            ElementList scheduleList = (ElementList)response.Parameters.AccessList("List");

            List<WFScheduleInfo> tasks = new List<WFScheduleInfo>();

            foreach (Element scheduleElement in scheduleList)
            {
                tasks.Add(new WFScheduleInfo(scheduleElement));
            }

            return tasks;
        }

        #region ShareBase

        /// <summary>
        /// Get all the ShareBase libraries as dictionary (Library ID to Library Name)
        /// </summary>
        /// <param name="url">Enterprise account URL</param>
        /// <param name="token">Authentication token</param>
        /// <param name="cancellation">Cancellation Token</param>
        /// <returns>Collection of Library ID to Library Name</returns>
        public async Task<Dictionary<string, string>> GetShareBaseLibrariesAsync(string url, string token, CancellationToken cancellation)
        {
            Request request = new Request
            {
                ServiceProvider = "OnBase\\Studio",
                Name = "Workflow\\GetShareBaseLibrariesAsync"
            };
            request.AddParameter("URL", url);
            request.AddParameter("Token", token);

            Response response = await _serverMethods.ExecuteBeginEndRequestAsync(request, cancellation, null).ConfigureAwait(false);

            var toReturn = new Dictionary<string, string>();
            // The as cast gives null when Results is missing or is not an ElementList, and the
            // foreach then throws NullReferenceException.
            foreach (Element library in (response["Results"] as ElementList))
            {
                // Library ids are keys, so when the server repeats an id the last name returned
                // for it wins.
                toReturn[library["ID"].ToString()] = library["Name"].ToString();
            }

            return toReturn;
        }

        /// <summary>
        /// Get all the ShareBase folders for a library as dictionary (Folder Path to Folder Name)
        /// </summary>
        /// <param name="url">Enterprise account URL</param>
        /// <param name="token">Authentication token</param>
        /// <param name="libraryID">Library ID the Folders to get belong to</param>
        /// <param name="parentFolderPath">ShareBase Library Folder Path of the ShareBase Library Folder to get children for. To get the root ShareBase Library Folders, use the ShareBase Library ID as this parameter</param>
        /// <param name="cancellation">Cancellation Token</param>
        /// <returns>Collection of Folder Path to Folder Name</returns>
        public async Task<Dictionary<string, string>> GetShareBaseFoldersAsync(string url, string token, string libraryID, string parentFolderPath, CancellationToken cancellation)
        {
            Request request = new Request
            {
                ServiceProvider = "OnBase\\Studio",
                Name = "Workflow\\GetShareBaseFoldersAsync"
            };
            request.AddParameter("URL", url);
            request.AddParameter("Token", token);
            request.AddParameter("LibraryID", libraryID);
            request.AddParameter("ParentFolderPath", parentFolderPath);

            Response response = await _serverMethods.ExecuteBeginEndRequestAsync(request, cancellation, null).ConfigureAwait(false);

            var toReturn = new Dictionary<string, string>();
            // Folder results are keyed by the element's ID. The loop is the same as for libraries,
            // so a missing Results list throws and a duplicate key keeps the last name.
            foreach (Element library in (response["Results"] as ElementList))
            {
                toReturn[library["ID"].ToString()] = library["Name"].ToString();
            }

            return toReturn;
        }

        #endregion ShareBase

        #region System Issues
        /// <summary>
        /// Get System issue types
        /// </summary>
        /// <param name="cancellation">Cancellation Token</param>
        /// <returns>Collection of Category Models</returns>
        public async Task<CategoryModel[]> GetSystemIssueTypesAsync(CancellationToken cancellation)
        {
            Request request = new Request
            {
                ServiceProvider = "OnBase\\Studio",
                Name = "Workflow\\GetSystemIssueTypes"
            };
            Response response = await _serverMethods.ExecuteRequestAsync(request).ConfigureAwait(false);
            ElementList itemCountList = (ElementList)response.Parameters.AccessList("List");
            var categoryList = new List<CategoryModel>();
            foreach (Element element in itemCountList)
            {
                categoryList.Add(new CategoryModel
                {
                    Id = Convert.ToString(element["ID"]),
                    Name = Convert.ToString(element["Name"])
                });
            }

            return categoryList.ToArray();
        }


        /// <summary>
        /// Finds and repairs all requested system issues
        /// </summary>
        /// <param name="categories">Categories to check</param>
        /// <param name="settings">Settings to use for repairing specified categories</param>
        /// <param name="cancellation">Cancellation Token</param>
        /// <param name="progress">Progress</param>
        /// <param name="findOnly">If true, only finds system issues without repairing them</param>
        /// <returns>
        ///     Results of find report
        /// </returns>
        public async Task<SystemIssuesResultsModel> RunSystemIssuesRepairAsync(bool findOnly, IEnumerable<string> categories, RepairSettings settings,
            CancellationToken cancellation, IProgress<ProgressInfo> progress)
        {
            Request request = new Request
            {
                ServiceProvider = "OnBase\\Studio",
                Name = "Workflow\\RunSystemIssuesRepairAsync"
            };
            // Each id collection is sent as one comma-joined string. For example, ids 3, 7 and 12
            // become "3,7,12", and an empty collection becomes "". A null collection makes
            // string.Join throw ArgumentNullException.
            request.AddParameter("LifeCycleIds", string.Join(",", settings.LifeCycleIds));
            request.AddParameter("SystemTaskIds", string.Join(",", settings.SystemTaskIds));
            request.AddParameter("SystemEventIds", string.Join(",", settings.SystemEventIds));
            request.AddParameter("ApiTaskIds", string.Join(",", settings.ApiTaskIds));
            request.AddParameter("Categories", string.Join(",", categories));
            // With FindOnly set, the server reports issues without repairing them, and ItemCount
            // then holds the number found.
            request.AddParameter("FindOnly", findOnly);

            Progress<Element> serverProgress = null;
            // A server progress handler is created only when the caller asked for progress.
            // Otherwise null is passed and no progress elements are turned into ProgressInfo.
            if (progress != null)
            {
                serverProgress = new Progress<Element>(o =>
                {
                    ProgressInfo progressInfo = new ProgressInfo();
                    progressInfo.ProgressText = Convert.ToString(o["ProgressText"]);
                    // The category is attached only when the progress element carries both ID and
                    // Name. Otherwise Category keeps its default value.
                    if (o.ContainsProperty("ID") && o.ContainsProperty("Name"))
                    {
                        progressInfo.Category = new CategoryModel
                        {
                            Id = Convert.ToString(o["ID"]),
                            Name = Convert.ToString(o["Name"])
                        };
                    }

                    progress.Report(progressInfo);
                });
            }

            Response response = await _serverMethods.ExecuteBeginEndRequestAsync(request, cancellation, serverProgress).ConfigureAwait(false);
            return new SystemIssuesResultsModel
            {
                Report = Convert.ToString(response["Report"]),
                TotalNumberOfItemsFoundOrRepaired = Convert.ToInt32(response["ItemCount"])
            };
        }

        #endregion System Issues

        #region Migrations Cca: scope

        /// <summary>
        /// Migrate Scopes
        /// </summary>
        /// <param name="cancellation">Cancellation Token</param>
        /// <param name="progress">Progress</param>
        /// <returns></returns>
        public async Task<long> MigrateScopesAsync(CancellationToken cancellation, IProgress<MigrationProgressInfo> progress)
        {
            Request request = new Request
            {
                ServiceProvider = "OnBase\\Studio",
                Name = "Workflow\\MigrateScopesAsync"
            };

            // Capture the 'progress' in a variable - only if the original parameter is not null.
            Progress<Element> serverProgress = null;
            if (progress != null)
            {
                serverProgress = new Progress<Element>(o =>
                {
                    MigrationProgressInfo progressInfo = new MigrationProgressInfo();
                    // Kind and Status arrive as Int64 numbers and are cast straight to the enums.
                    // A value with no matching member still casts without error.
                    progressInfo.Kind = (MigrationProgressInfo.MigrationKind)Convert.ToInt64(o["Kind"]);
                    progressInfo.Status = (MigrationProgressInfo.StatusEnum)Convert.ToInt64(o["Status"]);
                    // Current and Total are converted to Int32, so values beyond int range throw
                    // OverflowException inside the progress callback.
                    progressInfo.Current = Convert.ToInt32(o["Current"]);
                    progressInfo.Total = Convert.ToInt32(o["Total"]);
                    progress.Report(progressInfo);
                });
            }

            Response response = await _serverMethods.ExecuteBeginEndRequestAsync(request, cancellation, serverProgress).ConfigureAwait(false);

            // The returned value is the id of the migration report document. It can be passed to
            // GetVerificationReportAsync or a similar call to read the report.
            return Convert.ToInt64(response["ReportDocumentId"]);
        }

        #endregion
        #endregion
    }
}

/*
 * Connects to a RightFax server over COM and runs the archiving poll. Each constructor builds a
 * fresh RFCOMAPILib.FaxServer through the factory and sets its protocol, server name and
 * credentials, either from a service configuration or from explicit test arguments. ExecuteRules
 * reconnects on every poll, keeps only users that some rule permits, wraps each user's unflagged
 * faxes in RightFaxFax and hands rule matches to the engine. Generic flag 1 marks a fax as
 * archived: MarkFaxes and MarkFaxesByHandles set or clear it, and the poll skips faxes that
 * already carry it. COM objects obtained while enumerating are released through the marshal
 * wrapper as soon as they are no longer needed.
 */
using Meldanix.Integrations.Fax;
using Meldanix.Integrations.Fax.Interfaces;
using RFCOMAPILib;
using static Meldanix.Integrations.Fax.Diagnostics;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Meldanix.Integrations.Rightfax
{
    /// <summary>
    /// Meldanix.Integrations.RightFax wrapper around RFCOMAPILib.FaxServer.
    /// </summary>
    public class RightFaxServer : IDisposable, IFaxServer
    {
        
        #region Private Members
        /// <summary>
        /// Releases COM references. It must be assigned before the configuration setter runs,
        /// because that setter reconnects and may release the old server.
        /// </summary>
        private IMarshalWrapper _marshal = null;
        /// <summary>
        /// Creates every new RFCOMAPILib.FaxServer, both in the test-connection constructor and on
        /// each reconnect.
        /// </summary>
        private IFaxServerFactory _faxServerFactory = null;
        /// <summary>
        /// The live COM connection. Almost every member dereferences it without a null check, so it
        /// must be set before they are used.
        /// </summary>
        private RFCOMAPILib.FaxServer _faxServer = null;
        /// <summary>
        /// Supplies the server name, user and password for each reconnect. The test-connection
        /// constructor leaves it null.
        /// </summary>
        private FaxConnectorServiceConfiguration _configuration = null;
        #endregion

        /// <summary>
        /// Initializes a new instance of the RightFaxServer class.
        /// This class is a wrapper around RFCOMAPILib.FaxServer. 
        /// The FaxServer class encapsulates operations in the RightFax domain. 
        /// The connection is set up from the provided configuration.
        /// </summary>
        /// <param name="config">The service configuration holding the connection settings.</param>
        /// <param name="marshal">Wrapper used to release COM objects.</param>
        /// <param name="faxServerFactory">Factory that creates the RFCOMAPILib.FaxServer instance.</param>
        internal RightFaxServer(FaxConnectorServiceConfiguration config, IMarshalWrapper marshal,
            IFaxServerFactory faxServerFactory)
        {
            _marshal = marshal;
            _faxServerFactory = faxServerFactory;
            // Assigning through the property, not the field, runs loadConfiguration, so the COM
            // server is created here. That is why the marshal and factory are set on the lines
            // above.
            Configuration = config;
        }
        
        /// <summary>
        /// Initializes a new instance of the RightFaxServer class.
        /// Warning: This constructor will not use your configuration. 
        ///          Use it only for its express purpose of opening a
        ///          test connection to RightFax.
        /// </summary>
        /// <param name="servername"></param>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        /// <param name="useNTAuthentication"></param>
        /// <param name="marshal"></param>
        /// <param name="faxServerFactory"></param>
        internal RightFaxServer(string servername, string userName, string password, bool useNTAuthentication,
            IMarshalWrapper marshal, IFaxServerFactory faxServerFactory)
        {
            _marshal = marshal;
            _faxServerFactory = faxServerFactory;

            //release our internal handle
            if (_faxServer != null)
            {
                marshal.ReleaseComObject(_faxServer);
                _faxServer = null;
            }

            // The connection is built from the arguments alone and _configuration stays null.
            // NewConnection or ExecuteRules on this instance would then fail when
            // loadConfiguration reads the configuration.
            _faxServer = faxServerFactory.GetFaxServer();

            _faxServer.Protocol = CommunicationProtocolType.rfProtocolCom;
            _faxServer.ServerName = servername;
            _faxServer.AuthorizationUserID = userName;
            if (useNTAuthentication)
            {
                _faxServer.UseNTAuthentication = BoolType.rfTRUE;
            }
            else
            {
                _faxServer.UseNTAuthentication = BoolType.rfFALSE;
                // The password is only needed when NT authentication is off; with NT
                // authentication the Windows identity is used.
                _faxServer.AuthorizationUserPassword = password;
            }
        }

        /// <summary>
        /// Initializes a new instance of the RightFaxServer class using the provided configuration.
        /// </summary>
        /// <param name="config"></param>
        public RightFaxServer(FaxConnectorServiceConfiguration config) :
            this(config, new MarshalWrapper(), new FaxServerFactory())
        {}

        /// <summary>
        /// Initializes a new instance of the RightFaxServer class.
        /// Warning: This constructor will not use your configuration. 
        ///          Use it only for its express purpose of opening a
        ///          test connection to RightFax.
        /// </summary>
        /// <param name="servername"></param>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        /// <param name="useNTAuthentication"></param>
        public RightFaxServer(string servername, string userName, string password, bool useNTAuthentication) :
            this(servername, userName, password, useNTAuthentication, new MarshalWrapper(), new FaxServerFactory())
        { }

        /// <summary>
        /// Recreates the COM connection from the current configuration, so the configuration must
        /// be non-null. ExecuteRules calls it at the start of every poll.
        /// </summary>
        public void NewConnection()
        {
            loadConfiguration();
        }

        /// <summary>
        /// Closes and releases any existing server before creating a new one, so one instance never
        /// holds two connections. Only the connection properties are set here; OpenServer is not
        /// called.
        /// </summary>
        private void loadConfiguration()
        {
            //release our internal handle
            if (_faxServer != null)
            {
                // CloseServer runs before the release while the COM object is still usable.
                // Releasing first would leave nothing to close.
                _faxServer.CloseServer();
                _marshal.ReleaseComObject(_faxServer);
                _faxServer = null;
            }
            
            _faxServer = _faxServerFactory.GetFaxServer();

            _faxServer.Protocol = CommunicationProtocolType.rfProtocolCom;
            _faxServer.ServerName = _configuration.ServerName;
            _faxServer.AuthorizationUserID = _configuration.RightFaxUserName;
            if (_configuration.UseNTAuthentication)
            {
                _faxServer.UseNTAuthentication = BoolType.rfTRUE;
            }
            else
            {
                _faxServer.UseNTAuthentication = BoolType.rfFALSE;
                _faxServer.AuthorizationUserPassword = _configuration.RightFaxPassword;
            }
        }

        /// <summary>
        /// Determines if the service is available. Returns ServerStatus enum.
        /// </summary>
        /// <returns>ServerStatus enumerator</returns>
        public ServerStatus Ping()
        {
            // Starts pessimistic: the result only changes when every check below passes without an
            // exception.
            ServerStatus ss = ServerStatus.DBServiceNotRunning;
            try
            {
                if (_faxServer != null)
                {
                    if ( !string.IsNullOrEmpty(_faxServer.ServerName) && 
                        !string.IsNullOrEmpty(_faxServer.AuthorizationUserID))
                    {
                        // Reading Users forces a real round trip to the server. The value itself
                        // is unused; if the call throws, the catch below logs a warning and the
                        // default status is returned.
                        RFCOMAPILib.Users users = _faxServer.Users;

                        //it did not fail!
                        ss = ServerStatus.Running;
                    }
                }
            }
            catch
            {
                // Any exception, including bad credentials, is turned into a logged warning with
                // event id 19 rather than propagated.
                Log.WriteEntry("Could not connect to RightFax(tm) server. Verify Credentials are correct and that server is running", System.Diagnostics.EventLogEntryType.Warning, 19);
            }
            return ss;
        }

        /// <summary>
        /// Get a list of the RightFax Properties
        /// </summary>
        public List<string> FaxPropertiesList
        {
            get 
            { 
                // Delegates to FaxProperties, so the list does not depend on this server's
                // connection.
                return FaxProperties.FaxPropertiesList;
            }
        }

        /// <summary>
        /// Gets the list of permission objects setup for this server.
        /// </summary>
        public HashSet<PermissionObject> PermissionObjects
        {
            get 
            { 
                HashSet<PermissionObject> set = new HashSet<PermissionObject>();
                
                // Users become (ID, ID, MemberOfGroupID) entries. A non-empty parent ID is what
                // MarkFaxes later reads as "a single user".
                foreach (RFCOMAPILib.User user in _faxServer.Users)
                {
                    set.Add(new PermissionObject(user.ID, user.ID, user.MemberOfGroupID));
                    _marshal.ReleaseComObject(user);
                }
                
                // Groups get an empty parent ID. MarkFaxes uses that to tell a group from a user,
                // since an empty parent with a non-empty ID means "every user of this group".
                foreach (RFCOMAPILib.Group group in _faxServer.Groups)
                {
                    set.Add(new PermissionObject(group.ID, group.ID, string.Empty));
                    _marshal.ReleaseComObject(group);
                }

                return set;
            }
        }

        /// <summary>
        /// Gets the list of users setup for this fax server.
        /// </summary>
        public List<string> UserList
        {
            get 
            {
                List<string> strs = new List<string>();
                // Enumerates the users live on every access, so each read makes a fresh server
                // call.
                foreach (RFCOMAPILib.User user in _faxServer.Users)
                {
                    strs.Add(user.ID);
                }
                return strs; 
            }
        }

        /// <summary>
        /// Gets the fax for the provided ID.
        /// </summary>
        /// <param name="ID"></param>
        public IFax GetFax(Object ID)
        {
            // The returned wrapper builds its own file stream factory and marshal wrapper. It owns
            // the COM fax, and the caller should dispose it.
            return new RightFaxFax(_faxServer.Fax[ID]);
        }

        /// <summary>
        /// Gets the Fax Configuration for the server.
        /// </summary>
        public FaxConnectorServiceConfiguration Configuration
        {
            get { return _configuration; }
            set 
            {
                // The new value is stored first because loadConfiguration reads _configuration.
                // Every assignment therefore drops and rebuilds the connection.
                _configuration = value;
                loadConfiguration();
            }
        }

        /// <summary>
        /// Marks faxes of the provided faxID to a status of not archived if markFax is set to false.
        /// </summary>
        /// <param name="markFax"></param>
        /// <param name="permissionObject"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        public int MarkFaxes(bool markFax, PermissionObject permissionObject, DateTime startTime, DateTime endTime)
        {
            // Counts only faxes whose flag actually changes. Faxes already in the requested state
            // are skipped.
            int faxesMarked = 0;
            try
            {
                if (_faxServer != null)
                {
                    IEnumerable enumerable = null;
                    // Both IDs empty selects every user on the server. The ID is then overwritten
                    // with "All" so the log entry below names the scope.
                    if (String.IsNullOrEmpty(permissionObject.ParentID) && String.IsNullOrEmpty(permissionObject.ID))
                    {
                        //all users list
                        enumerable = _faxServer.Users;
                        permissionObject.ID = "All";
                    }
                    else if (String.IsNullOrEmpty(permissionObject.ParentID))
                    {
                        // Empty parent with a set ID is treated as a group, matching how
                        // PermissionObjects builds group entries.
                        RFCOMAPILib.Group group = _faxServer.Group[permissionObject.ID];
                        //all group id users list
                        enumerable = group.Users;
                    }
                    else
                    {
                        //list of one user
                        enumerable = new List<RFCOMAPILib.User>();
                        // Wraps the single user in a list so the same foreach below handles all
                        // three scopes.
                        RFCOMAPILib.User user = _faxServer.User[permissionObject.ID];
                        (enumerable as List<RFCOMAPILib.User>).Add(user);
                    }

                    // Each user is released after its faxes are processed, including the group
                    // members and the single-user case.
                    foreach (RFCOMAPILib.User user in enumerable)
                    {
                        RFCOMAPILib.Faxes faxes = user.Faxes;

                        foreach (RFCOMAPILib.Fax fax in faxes)
                        {
                            // Both bounds are exclusive. With startTime 09:00 and endTime 17:00, a
                            // fax recorded at exactly 09:00 or 17:00 is not changed.
                            if (startTime < fax.FaxRecordDateTime && endTime > fax.FaxRecordDateTime)
                            {
                                if (markFax)
                                {
                                    if (fax.IsGenericFlag1On == RFCOMAPILib.BoolType.rfFALSE)
                                    {
                                        // Sets generic flag 1, which makes removeMarkedFaxes
                                        // exclude this fax from later polls.
                                        fax.Mark(RFCOMAPILib.FaxMarkType.rfGenericFlag1, RFCOMAPILib.BoolType.rfTRUE);
                                        faxesMarked++;
                                    }
                                }
                                else
                                {
                                    if (fax.IsGenericFlag1On == RFCOMAPILib.BoolType.rfTRUE)
                                    {
                                        // Clears the flag so the next ExecuteRules poll sees the
                                        // fax as unarchived again.
                                        fax.Mark(RFCOMAPILib.FaxMarkType.rfGenericFlag1Off, RFCOMAPILib.BoolType.rfTRUE);
                                        faxesMarked++;
                                    }
                                }
                            }
                            // Every fax is released whether or not it matched the date range.
                            _marshal.ReleaseComObject(fax);
                        }
                        _marshal.ReleaseComObject(user);
                    }

                    // Logs the scope, range, direction and count as a warning with event id 20,
                    // but only when a server connection exists.
                    Log.WriteEntry(
                        string.Format("Fax Reset Performed on {0} from {1} to {2}. Mark fax was set to {3}. {4} faxes had their status changed.",
                            permissionObject.ID, startTime, endTime, markFax, faxesMarked),
                        System.Diagnostics.EventLogEntryType.Warning, 20);
                }
            }
            catch (Exception e)
            {
                Log.WriteEntry(
                    string.Format("Failed to mark faxes. Inner Exception:\n{0}", e.Message),
                    System.Diagnostics.EventLogEntryType.Error, 21);
            }
            // On failure, the count reflects faxes already changed before the exception, and the
            // error is logged with event id 21.
            return faxesMarked;
        }

        /// <summary>
        /// Marks faxes of the provided faxID to a status of not archived if markFax is set to false.
        /// </summary>
        public int MarkFaxesByHandles(bool markFax, List<object> faxHandles)
        {
            // Works like MarkFaxes but addresses faxes directly by handle, so no user or group
            // lookup is needed.
            int faxesMarked = 0;
            try
            {
                System.Text.StringBuilder success = new System.Text.StringBuilder();
                System.Text.StringBuilder failure = new System.Text.StringBuilder();

                long failureCount = 0;

                if (_faxServer != null)
                {
                    //assemble a list of users with faxHandles
                    foreach (string faxHandle in faxHandles)
                    {
                        // Each element is cast to string and parsed as Int64. Because this sits
                        // outside the inner try, a non-numeric handle goes to the outer catch,
                        // which skips the remaining handles and the summary log.
                        long faxHandleLong = Convert.ToInt64(faxHandle);
                        try
                        {
                            // The handle is boxed as a long before the indexer is called.
                            RFCOMAPILib.Fax fax = _faxServer.Fax[faxHandleLong as object];
                            if (fax != null)
                            {
                                if (markFax)
                                {
                                    if (fax.IsGenericFlag1On == RFCOMAPILib.BoolType.rfFALSE)
                                    {
                                        fax.Mark(RFCOMAPILib.FaxMarkType.rfGenericFlag1, RFCOMAPILib.BoolType.rfTRUE);
                                        faxesMarked++;
                                    }
                                }
                                else
                                {
                                    if (fax.IsGenericFlag1On == RFCOMAPILib.BoolType.rfTRUE)
                                    {
                                        fax.Mark(RFCOMAPILib.FaxMarkType.rfGenericFlag1Off, RFCOMAPILib.BoolType.rfTRUE);
                                        faxesMarked++;
                                    }
                                }
                            }
                            // A handle counts as a success even if its flag was already in the
                            // requested state, so success lists more handles than faxesMarked
                            // counts.
                            success.AppendFormat("{0}, ", faxHandleLong);
                            _marshal.ReleaseComObject(fax);

                        }
                        catch
                        {
                            // A failure on one handle, such as an unknown handle, is recorded and
                            // the loop moves on to the next.
                            failureCount++;
                            failure.AppendFormat("{0}, ", faxHandleLong);
                        }

                    }

                    string failures = string.Empty;
                    if (failureCount > 0)
                    {
                        // The failure list is appended to the log only when at least one handle
                        // failed.
                        failures = "\nThe following fax handles were not reset " + failure.ToString();
                    }
                    // One warning entry with event id 22 summarises the whole batch. The trailing
                    // ", " separators are kept as they are.
                    Log.WriteEntry(
                        string.Format("Fax Reset Performed on {0}.\nMark fax was set to {1}.{2}", success, markFax, failures),
                        System.Diagnostics.EventLogEntryType.Warning, 22);
                }
            }
            catch (Exception e)
            {
                // Reached when a handle cannot be converted or another error escapes the loop. It
                // is logged with event id 23.
                Log.WriteEntry(
                    string.Format("Failed to mark faxes. Inner Exception:\n{0}", e.Message),
                    System.Diagnostics.EventLogEntryType.Error, 23);
            }
            return faxesMarked;
        }

        // next section is all property methods
        #region Property methods
        public RFCOMAPILib.BoolType ADSIEnabled
        {
            get { return _faxServer.ADSIEnabled; }
            set { _faxServer.ADSIEnabled = value; }
        }

        /// <summary>
        /// These pass-through members return live COM objects straight from the connection.
        /// Releasing them is left to the caller.
        /// </summary>
        public RFCOMAPILib.User AuthorizationUser
        {
            get { return _faxServer.AuthorizationUser; }
        }

        public string AuthorizationUserID
        {
            get { return _faxServer.AuthorizationUserID; }
            set { _faxServer.AuthorizationUserID = value; }
        }

        public string AuthorizationUserPassword
        {
            get { return _faxServer.AuthorizationUserPassword; }
            set { _faxServer.AuthorizationUserPassword = value; }
        }

        public RFCOMAPILib.BillingCodes BillingCodes
        {
            get { return _faxServer.BillingCodes; }
        }

        public void CloseServer()
        {
            _faxServer.CloseServer();
        }

        public CoverSheets CoverSheets
        {
            get { return _faxServer.CoverSheets; }
        }

        public Groups Groups
        {
            get { return _faxServer.Groups; }
        }

        public void OpenServer()
        {
            _faxServer.OpenServer();
        }

        public CommunicationProtocolType Protocol
        {
            get { return _faxServer.Protocol; }
            set { _faxServer.Protocol = value; }
        }

        public string ServerName
        {
            get { return _faxServer.ServerName; }
            set { _faxServer.ServerName = value; }
        }

        public BoolType UseNTAuthentication
        {
            get { return _faxServer.UseNTAuthentication; }
            set { _faxServer.UseNTAuthentication = value; }
        }

        public Users Users
        {
            get { return _faxServer.Users; }
        }

        /// <summary>
        /// Returns the raw COM fax without a RightFaxFax wrapper, unlike GetFax.
        /// </summary>
        public RFCOMAPILib.Fax get_Fax(object FaxHandle)
        {
            return _faxServer.Fax[FaxHandle];
        }
        
        public FaxServerType FaxServerType
        {
            get
            {
                // Always reports the plain fax server type; nothing here queries the server for
                // it.
                return FaxServerType.FaxServer;
            }
        }

        #endregion

        /// <summary>
        /// Executes the faxrules.xml.
        /// </summary>
        public List<IFax> ExecuteRules(RulesEngine engine)
        {	
            //CREATE NEW CONNECTION AT EVERY POLL CYCLE.
            NewConnection();

            // NewConnection has just rebuilt the connection, so these users come from a fresh
            // session on every poll.
            RFCOMAPILib.Users users = Users;
            List<RFCOMAPILib.User> usersToProcess = new List<RFCOMAPILib.User>();
            // Keeps a user when at least one rule's permissions accept them. Users with no
            // matching rule are released immediately because nothing below will touch them again.
            foreach (RFCOMAPILib.User user in users)
            {
                bool found = false;
                foreach (FaxRule rule in engine.Rules)
                {
                    // The permission object is built from UserName, ID and MemberOfGroupID, unlike
                    // PermissionObjects, which uses ID twice.
                    if (rule.Permissions.HasPermission( new PermissionObject(user.UserName, user.ID, user.MemberOfGroupID)))
                    {
                        usersToProcess.Add(user);
                        found = true;
                        break;
                    }
                }
                if (!found)
                    _marshal.ReleaseComObject(user);
            }

            // The totals are set before processing so the engine status can show progress against
            // them. CurrentUserCount is incremented per user below and is not reset here.
            engine.Status.TotalUserCount = usersToProcess.Count;
            engine.Status.SinceLastPollFaxesArchived = 0;

            List<IFax> processedFaxes = new List<IFax>();

            //iterate through each user
            foreach (RFCOMAPILib.User user in usersToProcess)
            {
                //if the user has no Faxes skip to avoid error.
                DateTime loopStartTime = DateTime.Now;
                int faxesFoundInLoop = 0;
                engine.Status.CurrentUserCount++;
                RFCOMAPILib.Faxes faxes = user.Faxes;
                // Only faxes without generic flag 1 are wrapped. Already-archived faxes are
                // released inside removeMarkedFaxes, and the Faxes collection is released right
                // after.
                List<IFax> availableFaxes = removeMarkedFaxes(faxes);
                _marshal.ReleaseComObject(faxes);
                if (availableFaxes.Count != 0)
                {
                    engine.Status.FaxesProcessed += availableFaxes.Count;
                    foreach (FaxRule rule in engine.Rules)
                    {
                        // Rules run in engine order, and each sees only the faxes earlier rules
                        // left in the pool. A fax is therefore archived by at most one rule per
                        // poll.
                        if (rule.Permissions.HasPermission(
                                    new PermissionObject(user.UserName, user.ID, user.MemberOfGroupID)))
                        {
                            List<IFax> faxesToArchive = rule.Execute(engine, availableFaxes);
                            if (faxesToArchive.Count > 0)
                            {
                                engine.Activity = string.Format("The rule \"{0}\" found {1} faxes to archive for userID {2}.",
                                    rule.Name, faxesToArchive.Count, user.ID);
                                //remove these faxes from the pool.
                                foreach (IFax fax in faxesToArchive)
                                {
                                    // Matched faxes leave the pool rather than being disposed.
                                    // Their wrappers now belong to the pending archive and the
                                    // returned list.
                                    availableFaxes.Remove(fax as IFax);
                                }
                                faxesFoundInLoop += faxesToArchive.Count;
                                //move them to the pending task list.
                                engine.AddToPendingArchive(rule.ArchivalInfo, faxesToArchive);
                                // The same wrapper objects are returned so the caller can refer to
                                // them once archiving finishes.
                                processedFaxes.AddRange(faxesToArchive);
                            }
                        }
                        // Stops early when nothing is left to match or an abort was requested. An
                        // abort also ends the outer user loop below.
                        if (availableFaxes.Count == 0 || engine.AbortProcessing)
                        {
                            break;
                        }
                    }
                }

                // Dispose of any unarchived faxes for this user
                foreach (IFax leftoverFax in availableFaxes)
                {
                    // Disposing the leftover wrappers releases their COM faxes. Any error is
                    // swallowed so one bad fax cannot stop the poll.
                    try
                    {
                        ((IDisposable)leftoverFax).Dispose();
                    }
                    catch
                    { }
                }

                // Releases the user after its faxes, whether the user was fully processed or cut
                // short by an abort.
                _marshal.ReleaseComObject(user);

                if (engine.AbortProcessing)
                    break;
            }
            // The Users collection is released only after every kept user has been processed and
            // released.
            _marshal.ReleaseComObject(users);

            // Only faxes picked by some rule are returned. Faxes that no rule matched have already
            // been disposed.
            return processedFaxes;
        }

        /// <summary>
        /// Wraps the faxes that are not yet marked and releases the marked ones.
        /// </summary>
        /// <param name="faxes"></param>
        private List<IFax> removeMarkedFaxes(RFCOMAPILib.Faxes faxes)
        {
            // The caller owns the returned wrappers and must dispose them; ExecuteRules does so
            // for the faxes no rule takes.
            List<IFax> availableFaxes = new List<IFax>();
            foreach (RFCOMAPILib.Fax fax in faxes)
            {
                // Only an explicit rfFALSE counts as unarchived. Any other flag value sends the
                // fax to the release branch.
                if (fax.IsGenericFlag1On == RFCOMAPILib.BoolType.rfFALSE)
                {
                    availableFaxes.Add(new RightFaxFax(fax));
                }
                else
                {
                    // Flagged faxes are released at once, so no COM reference outlives this call
                    // for faxes that will not be processed.
                    _marshal.ReleaseComObject(fax);
                }
            }
            return availableFaxes;
        }

        public void Dispose()
        {
            // Releases the connection without calling CloseServer first, unlike loadConfiguration.
            if (_faxServer != null)
            {
                _marshal.ReleaseComObject(_faxServer);
            }
        }
    }
}

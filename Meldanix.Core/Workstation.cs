/*
 * Registers the local machine or a named client machine as a workstation record, and manages that
 * workstation's product licence registrations against each product's licensed copy count. Lookups
 * go through findWorkstation, which tries the machine ID first and then the name plus MAC
 * addresses. When nothing matches, a lock guards a second lookup and the insert, so concurrent
 * callers do not both insert the same machine; the lock is a LockManager lock or an in-process
 * monitor, depending on the overload. Product registration first passes through
 * TryRegisterWorkstationProduct, which checks permission and takes a lock. It then runs
 * tryRegisterWorkstationProduct, which checks capacity against the product row's numcopieslic and
 * regcopies, saves the registration, updates regcopies and writes an audit entry. The cached
 * RegisteredProducts list merges stored registrations with the user's implicit product types, and
 * RefreshRegisteredProducts rebuilds it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Core.License;
using Meldanix.Core.Audit;
using Meldanix.Common.Core;
using Meldanix.Core.Data;
using Meldanix.StateStore;
using ClientUtility = Meldanix.Common.Utility.ClientUtility;

namespace Meldanix.Core
{
    /// <summary>
    /// Wraps one registeredusers row and acts as the lockable item that serializes workstation
    /// registration.
    /// </summary>
    public class Workstation : CoreDataObjectContainerDataSourceBased<registeredusers>, ILockable
    {
        #region Constructors
        /// <summary>
        /// Marked as an error, so any code calling this constructor fails to compile; instances
        /// come from the data access layer or the private constructor.
        /// </summary>
        [Obsolete("Do not use",true)]
        public Workstation(){}

        /// <summary>
        /// Used for new, not yet stored records and for the blank instance passed to LockManager
        /// when registering or deregistering.
        /// </summary>
        private Workstation(string dataSourceName)
        {
            this.DataSourceName = dataSourceName;
        }
        #endregion

        #region Properties

        public long ID
        {
            get { return this.dataObject.registernum; }
        }
        public string Name
        {
            get { return this.dataObject.registername; }
        }
        public string Description
        {
            get { return this.dataObject.stationdesc; }
        }
        public DateTime DateRegistered
        {
            get { return this.dataObject.dateregistered; }
        }
        public string NetworkID
        {
            get { return this.dataObject.networkid; }
        }
        public long PcSerialID
        {
            get { return this.dataObject.pcserialnum; }
        }
        public long UserID
        {
            get { return this.dataObject.usernum; }
        }
        public long WorkstationGroupID
        {
            get { return this.dataObject.wkstationgrpnum; }
        }
        public long CacheID
        {
            get { return this.dataObject.cachenum; }
        }
        public string MacAddress
        {
            get { return this.dataObject.macaddress; }
        }
        public DateTime LastLogon
        {
            get { return this.dataObject.lastlogon; }
            // Internal setter, so only this assembly can update the stored last-logon time.
            internal set { this.dataObject.lastlogon = value; }
        }
        public long BadLoginCount
        {
            get { return this.dataObject.badlogincount; }
        }
        public string MachineID
        {
            get { return this.dataObject.machineid; }
            private set { this.dataObject.machineid = value; }
        }
        public WorkstationPlatformType WorkstationPlatformType
        {
            // The stored long is cast straight to the enum, so an unknown stored value yields an
            // undefined enum member rather than an error.
            get { return (WorkstationPlatformType)this.dataObject.platformtype; }
            internal set { this.dataObject.platformtype = (long)value; }
        }

        #region RegisteredProducts
        /// <summary>
        /// Lazily loaded cache of this workstation's registrations; null means it must be reloaded
        /// on next access.
        /// </summary>
        private RegisteredWorkstationProductList _registeredProducts;
        /// <summary>
        /// Product types granted through the user rather than stored registrations; set by
        /// IncorporateImplicitProductTypes and appended to every load of the cache.
        /// </summary>
        private List<ProductType> _implicitProducts;
        public RegisteredWorkstationProductList RegisteredProducts
        {
            get
            {
                // This lazy load is not locked, unlike RefreshRegisteredProducts, which rebuilds
                // the same list under lock(this).
                if (_registeredProducts == null)
                {
                    ILicenseDataAccess da = LicenseDataAccessRegistry.Instance.GetService().Create(this.DataSourceName);
                    _registeredProducts = da.GetAllRegisteredWorkstationProductsForWorkstation(this);

                    // Implicit products are added as in-memory UserInitiated entries only; they
                    // are not written to the data source here.
                    if (_implicitProducts != null)
                    {
                        _registeredProducts.AddRange(_implicitProducts.ConvertAll<RegisteredWorkstationProduct>(
                            delegate(ProductType p) { return new RegisteredWorkstationProduct(this, p, LicenseAssignmentType.UserInitiated); }
                            ));
                    }
                }
                return _registeredProducts;
            }
        }

        /// <summary>
        /// A product counts as licensed only when its effective licensed copy count is above zero.
        /// </summary>
        private static bool isProductLicensed(string datasourceName, ProductType pType)
        {
            return Meldanix.Core.License.Product.GetProducts(datasourceName).Find((long)pType).EffectiveCopiesLicensed > 0;
        }
        /// <summary>
        /// Automatic registration needs all three machine identifiers and a Native platform, so an
        /// ApplicationServer workstation is refused here.
        /// </summary>
        private static bool allowWorkstationProductRegistration(string clientMac, string clientName, string machineID, WorkstationPlatformType platformType)
        {
            return !String.IsNullOrEmpty(clientMac) &&
                !String.IsNullOrEmpty(clientName) &&
                    !String.IsNullOrEmpty(machineID) &&
                        platformType == WorkstationPlatformType.Native;
        }
        /// <summary>
        /// Builds the list of product types to register for a new workstation: either the one
        /// explicitly requested, or up to two picked by licence state and system properties.
        /// </summary>
        private static List<ProductType> determineProductTypesToRegisterForInitialWorkstationRegistration(Session session,
            string clientMac, string clientName, string machineID, WorkstationPlatformType platformType, ProductType registerProductType)
        {
            List<ProductType> pTypes = new List<ProductType>();
            
            // An explicit request is honoured only if that product exists for the data source and
            // is workstation registerable; otherwise the list stays empty.
            if (registerProductType != ProductType.None)
            {
                // If they really want to register a specific ProductType then allow it
                Product p = Meldanix.Core.License.Product.GetProducts(session.DataSourceName).FindByProductType(registerProductType);
                if (p != null)
                {
                    // and the Product of that ProductType can be workstation registerable
                    if (p.IsWorkstationRegisterable)
                    {
                        pTypes.Add(registerProductType);
                    }
                }
            } // Do the normal thing
            else
            {
                //  WorkstationRegistration is being asked for so we need to do this
                if(canAttemptRegisterWorkstationTypeLicense(
                    session, clientMac, clientName, machineID, platformType, ProductType.WorkstationRegistration))
                {
                    // WorkstationRegistration takes precedence; the plain client licence is only
                    // the fallback when that cannot be attempted.
                    pTypes.Add(ProductType.WorkstationRegistration);
                }
                else if (isProductLicensed(session.DataSourceName, ProductType.RetentionAndAuditingClient))
                {
                    pTypes.Add(ProductType.RetentionAndAuditingClient);
                }

                // Independently of the client choice, a workflow-type licence may be added when
                // the RegisterWorkflowLicense property is set.
                if (SystemProperties.GetSystemProperties(session.DataSourceName).RegisterWorkflowLicense)
                {
                    // Only the first licensed product in this order is added: CookEngineQueue,
                    // WorkflowReport, AuthenticodeADFSSignatureService,
                    // AuthenticodeSignatureService.
                    if (isProductLicensed(session.DataSourceName, ProductType.CookEngineQueue))
                    {
                        pTypes.Add(ProductType.CookEngineQueue);
                    }
                    else if (isProductLicensed(session.DataSourceName, ProductType.WorkflowReport))
                    {
                        pTypes.Add(ProductType.WorkflowReport);
                    }
                    else if (isProductLicensed(
                        session.DataSourceName, ProductType.AuthenticodeADFSSignatureService))
                    {
                        pTypes.Add(ProductType.AuthenticodeADFSSignatureService);
                    }
                    else if (isProductLicensed(session.DataSourceName, ProductType.AuthenticodeSignatureService))
                    {
                        pTypes.Add(ProductType.AuthenticodeSignatureService);
                    }
                }
            }

            return pTypes;
        }

        /// <summary>
        /// Returns false whenever the machine fails allowWorkstationProductRegistration; otherwise
        /// the answer depends on the requested type.
        /// </summary>
        private static bool canAttemptRegisterWorkstationTypeLicense(Session session,
            string clientMac, string clientName, string machineID, WorkstationPlatformType platformType, ProductType pType)
        {
            if (Workstation.allowWorkstationProductRegistration(clientMac, clientName, machineID, platformType))
            {
                // For any type other than WorkstationRegistration, the only condition is that the
                // product is licensed.
                if (pType != ProductType.WorkstationRegistration)
                {
                    return isProductLicensed(session.DataSourceName, pType);
                }
                else
                {
                    // For example, with RegisterWorkstationLicense off and
                    // RetentionAndAuditingClient licensed, this returns false, so the caller falls
                    // back to the client licence.
                    return 
                        // always return true if we explicitly allow registrations
                        SystemProperties.GetSystemProperties(session.DataSourceName).RegisterWorkstationLicense ||
                        // if we do not explicitly allow registrations return true when we are not already client licensed
                        (!isProductLicensed(session.DataSourceName, ProductType.RetentionAndAuditingClient) &&
                            !isProductLicensed(session.DataSourceName, ProductType.RetentionAndAuditingClientWithADFS));
                }
            }
            return false;
        }
        #endregion
        #endregion

        #region Methods

        /// <summary>
        /// Separator between several MAC addresses in one string; only the first address is stored
        /// on a new workstation.
        /// </summary>
        private static readonly char[] SPLIT_CHAR = new char[] { '~' };
        /// <summary>
        /// Process-wide monitor used by the parameterless registration path, which has no session
        /// to build a LockManager lock from.
        /// </summary>
        private static object _syncObject = new object();

        /// <summary>
        /// Looks up an existing workstation and reports through foundWithMachineID whether the
        /// match came from the machine ID; it returns null when nothing matches.
        /// </summary>
        private static Workstation findWorkstation(string datasourceName, ISystemDataAccess access, ref string clientMac, ref string clientName, ref string machineID, out bool foundWithMachineID)
        {
            // Starts true and is cleared on each fallback lookup, so it stays true only when
            // GetWorkstationByMachineID returned the record.
            foundWithMachineID = true;
            Workstation target = null;
            // Holds the inverse of the UseMACAddressForWorkstationID property, and this local
            // drives the empty-MAC check, the machine-ID lookup and the final GetWorkstation call;
            // with the property off, the machine-ID lookup runs and an empty detected MAC is
            // accepted.
            bool useMACAddressForWorkstationID = !SystemProperties.GetSystemProperties(datasourceName).UseMACAddressForWorkstationID;
            bool autoCorrectWorkstationRegistration = SystemProperties.GetSystemProperties(datasourceName).AutoCorrectWorkstationRegistration;

            // If any one identifier is missing, all three are replaced with the local machine's
            // values, and the ref parameters hand these back to the caller.
            if (String.IsNullOrEmpty(clientMac) || String.IsNullOrEmpty(clientName) || String.IsNullOrEmpty(machineID))
            {
                // The detected MAC may hold several addresses joined by '~'.
                clientMac = ClientUtility.GetMacAddresses();
                if (String.IsNullOrEmpty(clientMac) && !useMACAddressForWorkstationID)
                {
                    throw new Exception("No IPEnabled network adapters could be found. Could not get MAC address.");
                }
                clientName = System.Environment.MachineName;
                machineID = ClientUtility.GetOBMachineID();
            }

            // The name is normalized before lookup so it matches the form stored by
            // initWorkstation.
            clientName = escapeComputerName(clientName);

            if (!String.IsNullOrEmpty(machineID) & useMACAddressForWorkstationID)
            {
                target = access.GetWorkstationByMachineID(machineID);
                // The name-plus-MAC lookup runs only with AutoCorrectWorkstationRegistration set,
                // and a hit here leaves foundWithMachineID false so the caller rewrites the stored
                // machine ID.
                if (target == null && autoCorrectWorkstationRegistration)
                {
                    foundWithMachineID = false;
                    target = access.GetWorkstationByMachineNameAndMACAddresses(clientName, clientMac);
                }
            }

            // Last resort whether or not a machine ID was tried.
            if (target == null)
            {
                foundWithMachineID = false;
                target = access.GetWorkstation(clientName, clientMac, useMACAddressForWorkstationID);
            }

            // A found record gets its name rewritten and, if empty, its description filled, which
            // can leave it dirty for the caller to save; null passes through unchanged.
            return setWorkstationNameAndDescription(clientName, target);
        }

        /// <summary>
        /// Finds or creates the workstation for a client, using a LockManager lock around the
        /// create step; it returns null only when the lock was refused and the record still does
        /// not exist.
        /// </summary>
        private static Workstation registerWorkstation(Session session,
            string clientMac, string clientName, string machineID,
            ProductType registerProductType, WorkstationPlatformType platformType, LicenseAssignmentType lType)
        {
            Workstation target = null;
            if (!String.IsNullOrEmpty(clientMac))
            {
                // MACs are compared and stored without colons, so "00:1A:2B" becomes "001A2B".
                clientMac = clientMac.Replace(":", String.Empty);
            }
            
            string dataSourceName = session.DataSourceName;

            ISystemDataAccess da = SystemDataAccessRegistry.Instance.GetService().Create(dataSourceName);
            // One sustained connection covers the lookups, the insert and the save below.
            using (da.ObtainSustainedConnection())
            {
                bool foundWithMachineID = false;
                // First lookup without a lock, so the common case of an existing workstation never
                // takes the lock.
                target = findWorkstation(dataSourceName, da, ref clientMac, ref clientName, ref machineID, out foundWithMachineID);

                // Double-checked creation: the lookup is repeated under the lock, so two callers
                // racing past the first lookup do not both insert.
                if (target == null)
                {
                    LockContext context = new LockContext(session.DataSourceName, session.User.ID);
                    LockManager lm = new LockManager(context);
                    LockableItem li = null;

                    try
                    {
                        // The lock is taken on a blank Workstation, so every caller registering on
                        // this data source contends for the same lockable item.
                        if (lm.TryLock(new LockableItem(context, new Workstation(dataSourceName)), out li))
                        {
                            target = findWorkstation(dataSourceName, da, ref clientMac, ref clientName, ref machineID, out foundWithMachineID);
                            if (target == null)
                            {
                                // With "AABB~CCDD", only "AABB" is stored as the new record's MAC
                                // address.
                                string[] mac = clientMac.Split(SPLIT_CHAR);
                                target = initWorkstation(dataSourceName, mac[0], clientName, machineID, platformType);
                                da.Insert(target);
                            }
                        }
                        else
                        {
                            // Lock not granted: another caller may be inserting, so one more
                            // lookup is made before giving up.
                            target = findWorkstation(dataSourceName, da, ref clientMac, ref clientName, ref machineID, out foundWithMachineID);

                            if (target == null)
                            {
                                // Returning inside try still runs the finally block, but li is
                                // only released when its status is LockGranted.
                                return null;
                            }
                        }
                    }
                    finally
                    {
                        // Unlocks only a granted lock; a refused or failed TryLock leaves nothing
                        // to release.
                        if (li != null && LockStatus.LockGranted == li.LockStatus)
                        {
                            lm.TryUnlock(li);
                        }
                    }
                }

                // A record matched by name or MAC rather than machine ID is updated to the
                // caller's machine ID, so the next lookup matches on machine ID.
                if (!foundWithMachineID)
                {
                    if (!String.IsNullOrEmpty(machineID))
                    {
                        target.MachineID = machineID;
                    }

                    // The platform type only moves to ApplicationServer, never back to Native.
                    if (target.WorkstationPlatformType != platformType &&
                        platformType == WorkstationPlatformType.ApplicationServer)
                    {
                        target.WorkstationPlatformType = platformType;
                    }
                }

                // Saves only when a property setter or setWorkstationNameAndDescription changed
                // the record.
                if (target.IsDirty)
                {
                    da.Save(target);
                }
            }

            return target;
        }

        /// <summary>
        /// Finds or creates the workstation for the machine this code runs on, reading all
        /// identifiers locally.
        /// </summary>
        private static Workstation registerWorkstation(string datasourceName)
        {
            Workstation target = null;

            // Read directly here, not inverted: with the property set, an empty MAC throws.
            bool useMACAddressForWorkstationID = SystemProperties.GetSystemProperties(datasourceName).UseMACAddressForWorkstationID;
            string clientMac = ClientUtility.GetMacAddresses();

            if (String.IsNullOrEmpty(clientMac) & useMACAddressForWorkstationID)
            {
                throw new Exception("No IPEnabled network adapters could be found. Could not get MAC address.");
            }

            string clientName = System.Environment.MachineName;
            string machineID = ClientUtility.GetOBMachineID();
            // A terminal server is recorded as ApplicationServer; any other machine is recorded as
            // Native.
            WorkstationPlatformType platformType = ClientUtility.IsTerminalServer() ?
                WorkstationPlatformType.ApplicationServer : WorkstationPlatformType.Native;

            ISystemDataAccess da = SystemDataAccessRegistry.Instance.GetService().Create(datasourceName);
            
            using (da.ObtainSustainedConnection())
            {
                bool foundWithMachineID = false;
                target = findWorkstation(datasourceName, da, ref clientMac, ref clientName, ref machineID, out foundWithMachineID);

                if (target == null)
                {
                    // An in-process monitor serializes creation only among threads of this
                    // process, unlike the LockManager lock in the session overload.
                    lock (_syncObject)
                    {
                        // Repeated under the monitor so a thread that waited on the lock sees a
                        // record inserted by the previous holder.
                        target = findWorkstation(datasourceName, da, ref clientMac, ref clientName, ref machineID, out foundWithMachineID);

                        if (target == null)
                        {
                            // This path neither rewrites the machine ID nor saves a dirty record
                            // found by name or MAC.
                            String[] mac = clientMac.Split(SPLIT_CHAR);
                            target = initWorkstation(datasourceName, mac[0], clientName, machineID, platformType);
                            da.Insert(target);
                        }
                    }
                }
            }

            return target;
        }

        /// <summary>
        /// Builds a new, unsaved record; callers must Insert it.
        /// </summary>
        private static Workstation initWorkstation(
            string dataSourceName, string macAddress,
            string computerName, string machineID, WorkstationPlatformType type)
        {
            Workstation w = new Workstation(dataSourceName);
            w.dataObject.macaddress = macAddress;
            w = setWorkstationNameAndDescription(computerName, w);
            // Registration and last-logon times are read from the data source clock in two
            // separate calls, so they can differ slightly.
            w.dataObject.dateregistered = DataSource.GetDataSourceTime(dataSourceName);
            w.dataObject.lastlogon = DataSource.GetDataSourceTime(dataSourceName);
            w.dataObject.machineid = machineID;
            w.dataObject.platformtype = (long)type;

            return w;
        }

        /// <summary>
        /// Always overwrites the stored name with the normalized form, and fills the description
        /// only when it is empty.
        /// </summary>
        private static Workstation setWorkstationNameAndDescription(string computerName, Workstation wkstation)
        {
            if (wkstation != null)
            {
                wkstation.dataObject.registername = escapeComputerName(computerName);
                // For example, name "PC01" with an empty description gives "PC01 (AUTO)"; an
                // existing description is kept.
                if (string.IsNullOrEmpty(wkstation.dataObject.stationdesc))
                {
                    wkstation.dataObject.stationdesc = wkstation.dataObject.registername + " (AUTO)";
                }
            }
            return wkstation;
        }

        /// <summary>
        /// Maximum stored name length; longer results are cut to the first 19 characters.
        /// </summary>
        private static readonly int WORKSTATION_NAME_LENGTH = 19;
        /// <summary>
        /// Each character here is replaced by the character at the same index in _replaceString, so
        /// the two strings must stay the same length.
        /// </summary>
        private static string _removeString = "!@#$%^&*()+-=`~[]{}\\|'\";:,./<>? ";
        private static string _replaceString = "iapdpcaalrpmeatlrlrblqqsccpslrqs";
        /// <summary>
        /// Normalizes a computer name into a stored workstation name: trims it, substitutes
        /// punctuation, prefixes reserved or non-letter-leading names and truncates the result.
        /// </summary>
        private static string escapeComputerName(String clientComputerName)
        {
            // Passing null to TrimEnd trims trailing whitespace; a null or all-whitespace name
            // fails at the newName[0] check below.
            String newName = clientComputerName.TrimEnd(null);
            StringBuilder sb = new StringBuilder(newName);

            for (int i = 0; i < _removeString.Length; i++)
            {
                sb.Replace(_removeString[i], _replaceString[i]);
            }
            // The first-letter and reserved-name checks look at the trimmed name before
            // substitution, so "system" becomes "Asystem" and "1PC" becomes "A1PC".
            if ((char.ToUpper(newName[0]) < 'A') || (char.ToUpper(newName[0]) > 'Z') ||
                (newName.Equals("system", StringComparison.OrdinalIgnoreCase)) ||
                (newName.Equals("sys", StringComparison.OrdinalIgnoreCase)) ||
                (newName.Equals("dba", StringComparison.OrdinalIgnoreCase)) ||
                (newName.Equals("sql", StringComparison.OrdinalIgnoreCase)) ||
                (newName.Equals("client", StringComparison.OrdinalIgnoreCase)) ||
                (newName.Equals("config", StringComparison.OrdinalIgnoreCase)) ||
                (newName.Equals("trdmrks", StringComparison.OrdinalIgnoreCase)) ||
                (newName.Equals("viewer", StringComparison.OrdinalIgnoreCase)) ||
                (newName.Equals("lkjerlge", StringComparison.OrdinalIgnoreCase)) ||
                (newName.Equals("configgp", StringComparison.OrdinalIgnoreCase)) ||
                (newName.Equals("clientgp", StringComparison.OrdinalIgnoreCase)) ||
                (newName.Equals("viewer", StringComparison.OrdinalIgnoreCase)) ||
                (newName.Equals("trdmrks", StringComparison.OrdinalIgnoreCase)) ||
                (newName.Equals("viewgp", StringComparison.OrdinalIgnoreCase)))
            {
                // The prefix is added before truncation, so it counts toward the 19-character
                // limit.
                sb.Insert(0, 'A');
            }

            // A 25-character name keeps only its first 19 characters.
            return sb.ToString(0, sb.Length > WORKSTATION_NAME_LENGTH ? WORKSTATION_NAME_LENGTH : sb.Length);
        }

        #region Static Methods
        /// <summary>
        /// Plain lookup by ID; it neither registers nor normalizes anything.
        /// </summary>
        public static Workstation GetWorkstation(string dataSourceName, long workstationId)
        {
            return SystemDataAccessRegistry.Instance.GetService().Create(dataSourceName).GetWorkstation(workstationId);
        }

        /// <summary>
        /// May insert a new record for the local machine if none is found.
        /// </summary>
        public static Workstation GetWorkstation(string dataSourceName)
        {
            return registerWorkstation(dataSourceName);
        }

        /// <summary>
        /// Registers or finds the client workstation, then merges the session user's implicit
        /// product types into it; registerProductType is passed on to registerWorkstation.
        /// </summary>
        public static Workstation GetWorkstation(Session session,
            string clientMacAddress, string clientComputerName, string machineID, 
            ProductType registerProductType, WorkstationPlatformType platformType)
        {
            Workstation target = registerWorkstation(session, clientMacAddress, clientComputerName, machineID, registerProductType, platformType, LicenseAssignmentType.UserInitiated);
            
            // A null result means the registration lock was refused and no record existed.
            if (target != null)
            {
                // inject user's implicit product types
                target.IncorporateImplicitProductTypes(session.User.ImplicitProductTypes);
            }
            
            return target;
        }

        /// <summary>
        /// Replaces any previous implicit list; only types that are both workstation and
        /// registerable products are kept.
        /// </summary>
        public void IncorporateImplicitProductTypes(IEnumerable<ProductType> implicitProducts)
        {
            _implicitProducts = new List<ProductType>();
            foreach (var pType in implicitProducts)
            {
                ProductInformation pInfo = ProductInformationMap.GetProductInformation(pType);
                if (pInfo.IsWorkstation && pInfo.IsRegisterable)
                {
                    this._implicitProducts.Add(pType);
                }
            }

            // Clearing the cache makes the next RegisteredProducts access reload stored
            // registrations and append these types.
            this._registeredProducts = null; //force refresh next time we need 'em
        }

        public static WorkstationList GetAllWorkstations(string dataSourceName)
        {
            return SystemDataAccessRegistry.Instance.GetService().Create(dataSourceName).GetAllWorkstations();
        }
        #endregion

        /// <summary>
        /// Checks the cached list, so implicit products count as registered too.
        /// </summary>
        internal bool IsProductRegistered(ProductType producttype)
        {
            return (RegisteredProducts.FindByProductType(producttype)) != null;
        }

        /// <summary>
        /// Throwing wrapper over TryDeregisterWorkstationProduct; the message names the product,
        /// workstation and data source.
        /// </summary>
        internal void DeregisterWorkstationProduct(Session session, ProductType deregisterProductType)
        {
            if (!this.TryDeregisterWorkstationProduct(session, deregisterProductType))
            {
                throw new ApplicationException("Failed to deregister workstation product '" + deregisterProductType.ToString() +
                    "' on workstation '" + this.Name + "' on data source '" + this.DataSourceName + "'.");
            }
        }

        /// <summary>
        /// Removes one stored registration of productType under the workstation registration lock;
        /// it returns false when the lock is refused or the product is not registered.
        /// </summary>
        internal bool TryDeregisterWorkstationProduct(Session session, ProductType productType)
        {
            LockManager lm = new LockManager(session);
            // The lock item is a blank Workstation built the same way as in registerWorkstation,
            // so this waits on the same lock as new workstation creation.
            Workstation ws = new Workstation(session.DataSourceName);
            LockableItem li = null;

            try
            {
                if (lm.TryLock(new LockableItem(session, ws), out li) && LockStatus.LockGranted == li.LockStatus)
                {
                    // Reloads before searching so the removal works on current stored data rather
                    // than a stale cache.
                    RefreshRegisteredProducts();

                    RegisteredWorkstationProduct rwkProduct = RegisteredProducts.FindByProductType(productType);

                    if (rwkProduct != null)
                    {
                        ILicenseDataAccess da = LicenseDataAccessRegistry.Instance.GetService().Create(this.DataSourceName);

                        productsold product = da.GetProduct(productType);
                        // The product's registered copy count is decremented before the
                        // registration row is deleted, keeping regcopies in step with stored rows.
                        product.regcopies--;
                        da.Update(product);
                        da.Delete(rwkProduct);
                        // Also drops the entry from the cached list so later checks see the
                        // removal without a reload.
                        RegisteredProducts.Remove(rwkProduct);
                        LogSecurityItem.ManualRevokedWorkstationLicense revokeAudit = AuditEntry.NewEntry<LogSecurityItem.ManualRevokedWorkstationLicense>(session);
                        revokeAudit.ProductType = productType;
                        revokeAudit.RegisterName = rwkProduct.Workstation.Name;
                        revokeAudit.RegisterNum = rwkProduct.Workstation.ID;
                        revokeAudit.Save();
                        return true;
                    }
                }
            }
            finally
            {
                if (li != null && LockStatus.LockGranted == li.LockStatus)
                {
                    lm.TryUnlock(li);
                }
            }

            return false;
        }

        /// <summary>
        /// Throwing wrapper over the product-type overload of TryRegisterWorkstationProduct; lType
        /// defaults to UserInitiated.
        /// </summary>
        internal void RegisterWorkstationProduct(
            Session session, ProductType registerProductType, LicenseAssignmentType lType = LicenseAssignmentType.UserInitiated)
        {
            if (!Workstation.TryRegisterWorkstationProduct(session, this, registerProductType, lType))
            {
                throw new ApplicationException("Failed to register workstation product '" + registerProductType.ToString() +
                    "' on workstation '" + this.Name + "' on data source '" + this.DataSourceName + "'.");
            }
        }

        /// <summary>
        /// Permission and locking gate for registration; the capacity logic is in
        /// tryRegisterWorkstationProduct.
        /// </summary>
        internal static bool TryRegisterWorkstationProduct(Session session, Workstation workstation, RegisteredWorkstationProduct regWkProduct)
        {
            bool ret = false;

            ProductInformation pInfo = ProductInformationMap.GetProductInformation(regWkProduct.Product.ProductType);

            // A session without registration rights can still register concurrent or universally
            // registerable products.
            if (session.Authentication.CanRegisterWorkstationLicenses 
                || pInfo.IsConcurrent
                || pInfo.IsUniversallyRegisterable)
            {
                LockManager lm = new LockManager(session);
                LockableItem li = null;
                try
                {
                    // The lock is taken on the registration object itself, and a refused lock
                    // leaves ret false.
                    if (lm.TryLock(new LockableItem(session, regWkProduct), out li) && li.LockStatus == LockStatus.LockGranted)
                    {
                        ret = tryRegisterWorkstationProduct(session, workstation, regWkProduct);
                    }
                }
                finally
                {
                    if (li != null && LockStatus.LockGranted == li.LockStatus)
                    {
                        lm.TryUnlock(li);
                    }
                }
            }

            return ret;

        }

        /// <summary>
        /// For non-client types this looks up the registration's own ID; for the three client
        /// types, any one of them present on the workstation counts as a match.
        /// </summary>
        private static bool checkWorkstationForClientLicence(Workstation workstation, RegisteredWorkstationProduct regWkProduct)
        {
            if (regWkProduct.ProductType != ProductType.WorkstationRegistration &&
                regWkProduct.ProductType != ProductType.RetentionAndAuditingClient &&
                regWkProduct.ProductType != ProductType.RetentionAndAuditingConcurrentClient)
            {
                // The client-type checks below pass the product type value as the ID to Find.
                return workstation.RegisteredProducts.Find(regWkProduct.ID) != null;
            }
            // We don't know which flavor of client is licensed so we may only check for the general ProductType
            // which means we cannot have a custom client as that would be detrimental...
            return (workstation.RegisteredProducts.Find((long)ProductType.WorkstationRegistration) != null) ||
                   (workstation.RegisteredProducts.Find((long)ProductType.RetentionAndAuditingClient) != null) ||
                   (workstation.RegisteredProducts.Find((long)ProductType.RetentionAndAuditingConcurrentClient) != null);
        }

        /// <summary>
        /// Capacity and bookkeeping for one registration; it returns true once the registration is
        /// saved, regcopies is raised and the audit entry is written, or immediately when a valid
        /// single registration already exists.
        /// </summary>
        private static bool tryRegisterWorkstationProduct(Session session, Workstation workstation, RegisteredWorkstationProduct regWkProduct)
        {
            // Unregisterable or unlicensed products are refused before any lookup.
            if (!regWkProduct.Product.IsWorkstationRegisterable || regWkProduct.Product.EffectiveCopiesLicensed <= 0)
            {
                return false;
            }
            // An unsaved workstation has no usable ID, so the failure is logged and false
            // returned.
            if (workstation.ID <= 0)
            {
                Meldanix.Logging.ErrorViewerWriter.Write(-1, 
                    String.Format("Workstation ID ({0}) is not valid", workstation.ID.ToString()), 
                    Microsoft.Extensions.Logging.LogLevel.Error);
                return false;
            }
            ProductType conflictingType;
            // conflictingType receives the already registered type that blocks this one, and it is
            // included in the logged message.
            if (!ProductInformationMap.CanRegisterProductForWorkstation(regWkProduct.ProductType, workstation, out conflictingType))
            {
                Meldanix.Logging.ErrorViewerWriter.Write(-1, String.Format(
                    "Workstation #({0}) can not register product type #({1}) since it conflicts with already registered product type #({2})",
                    workstation.ID.ToString(), (int)regWkProduct.ProductType, (int)conflictingType), 
                    Microsoft.Extensions.Logging.LogLevel.Error);
                return false;
            }

            bool ret = false;
            ILicenseDataAccess da = LicenseDataAccessRegistry.Instance.GetService().Create(session.DataSourceName);
            using (da.ObtainSustainedConnection())
            {
                productsold product = null;
                // Counts registrations of this type on this workstation only; the value decides
                // between re-registration and first registration.
                long existingProductOnWorkstationCount =
                    da.GetCountOfRegisteredWorkstationProducts(workstation.ID, regWkProduct.ProductType);

                if (existingProductOnWorkstationCount > 0)
                {
                    // Exactly one valid registration is a no-op success: nothing is saved, counted
                    // or audited.
                    if (existingProductOnWorkstationCount == 1 &&
                        regWkProduct.IsValid)
                    {
                        // client is already registered.  Take no action.
                        // Note:  registration is not checked in relation to 'available' licenses because the workstation
                        // is currently registered, so returning true will exit this code path before testing availability.
                        return true;
                    }

                    // client is already registered, above, but not valid anymore - it will be re-registered, below...

                    // else if more than 1 registration is found for same machine and same licensed ItemType, it should be de-registered...

                    product = da.GetProduct(regWkProduct.ProductType);
                    // Reset so concurrent and enterprise products, which skip the next count,
                    // treat every licensed copy as available.
                    existingProductOnWorkstationCount = 0;

                    // Per-copy products count registrations held by all other workstations, so
                    // this workstation's own stale rows are not counted against it.
                    if (!regWkProduct.Product.IsConcurrent
                        && !regWkProduct.Product.IsEnterprise)//EnterpriseOnBase is concurrent so we can treat as such
                    {
                        existingProductOnWorkstationCount = da.GetCountOfRegisteredWorkstationProductsOnAllOtherWorkstations(workstation.ID, regWkProduct.Product);
                    }
                    // If no copy remains, ret stays false and the existing rows are left in place.
                    if (product.numcopieslic > existingProductOnWorkstationCount)
                    {
                        // need to deregister all existing products for this item type first before proceeding with regblank.

                        da.DeleteWorkstationRegistrationForWorkstationAndProduct(workstation.ID, regWkProduct.ProductType);

                        // The rows deleted just above stay deleted even when this check fails and
                        // false is returned.
                        if (!validateAndAdjustNumUnits(regWkProduct, product, (long)existingProductOnWorkstationCount))
                        {
                            workstation.RefreshRegisteredProducts();
                            return false;
                        }

                        // Marked new so the Save below treats it as a fresh registration after the
                        // old rows were removed.
                        regWkProduct.IsNew = true;
                        ret = true;
                    }

                }
                else // no existing product at all on this workstation (not all ItemTypes for specified product...)
                {
                    // First registration on this workstation; per-copy products count every
                    // registration of the product across all workstations.
                    if (!regWkProduct.Product.IsConcurrent
                        && !regWkProduct.Product.IsEnterprise)//EnterpriseOnBase is concurrent so we can treat as such
                    {
                        existingProductOnWorkstationCount = da.GetCountOfRegisteredWorkstationProducts(regWkProduct.Product);
                    }

                    product = da.GetProduct(regWkProduct.ProductType);
                    // Corrects a drifted regcopies to the counted rows, for example 7 stored rows
                    // but regcopies 9 sets regcopies to 7; a zero count never overwrites it.
                    if (existingProductOnWorkstationCount > 0 && ((long)existingProductOnWorkstationCount) != product.regcopies)
                    {
                        product.regcopies = existingProductOnWorkstationCount;
                        da.Update(product);
                    }

                    // Concurrent and enterprise products succeed without any capacity check.
                    if (regWkProduct.Product.IsConcurrent
                        || regWkProduct.Product.IsEnterprise)//EnterpriseOnBase is concurrent so we can treat as such
                    {
                        if (workstation.RegisteredProducts.FindByProductType(regWkProduct.ProductType) == null)
                        {
                            workstation.RegisteredProducts.Add(regWkProduct);
                        }
                        ret = true;
                    }
                    else
                    {
                        // All copies already taken, for example 10 registrations against 10
                        // licensed copies, fails before any cleanup.
                        if (existingProductOnWorkstationCount >= product.numcopieslic)
                        {
                            return false;
                        }

                        // Removes stale usage entries first so they do not count against the
                        // in-use total below.
                        da.CleanOutAllThatHaveNotHeartBeated(15);
                        long newCount = (long)existingProductOnWorkstationCount;
                        if (regWkProduct.Product.IsWorkstation)
                        {
                            bool isWorkstationConsumingProduct = da.IsWorkstationConsumingProduct(regWkProduct.ProductType, workstation);
                            // A workstation already consuming the product skips the capacity test
                            // and keeps newCount unchanged; otherwise newCount also absorbs in-use
                            // but unassigned licences, for example 6 registered plus 2 in use
                            // gives 8, which passes against 10 licensed copies.
                            if (isWorkstationConsumingProduct ||
                                product.numcopieslic > ((newCount = newCount + da.GetInUseButNotAssignedWorkstationLicenseCount(regWkProduct.ProductType))))
                            {
                                // Non-workstation products never reach this block, so for them ret
                                // stays false.
                                if (!validateAndAdjustNumUnits(regWkProduct, product, newCount))
                                {
                                    return false;
                                }

                                if (workstation.RegisteredProducts.FindByProductType(regWkProduct.ProductType) == null)
                                {
                                    workstation.RegisteredProducts.Add(regWkProduct);
                                }

                                ret = true;
                            }
                        }
                    }
                }

                // Shared completion for both success paths: the early returns above skip it.
                if (ret)
                {
                    regWkProduct.Save();
                    // regcopies grows by the unit count, which validateAndAdjustNumUnits may
                    // already have reduced.
                    product.regcopies += regWkProduct.NumberOfUnits;
                    da.Update(product);
                    workstation.RefreshRegisteredProducts();
                    LogSecurityItem.ManualRegisteredWorkstationLicense registerAudit = AuditEntry.NewEntry<LogSecurityItem.ManualRegisteredWorkstationLicense>(session);
                    registerAudit.ProductType = regWkProduct.ProductType;
                    registerAudit.RegisterName = regWkProduct.Workstation.Name;
                    registerAudit.RegisterNum = regWkProduct.Workstation.ID;
                    registerAudit.Save();
                }
            }
            return ret;
        }

        /// <summary>
        /// Trims the requested unit count to what is still available and returns false when not
        /// even one unit fits; the trimmed count is written back to regWkProduct even on failure.
        /// </summary>
        private static bool validateAndAdjustNumUnits(RegisteredWorkstationProduct regWkProduct, productsold wksProduct, long registeredCount)
        {
            // For example, 10 licensed copies with 9 registered leaves 1 available.
            long available = wksProduct.numcopieslic - (long)registeredCount;
            // Requesting 3 units against 1 available gives 2 too many.
            long adjusted = regWkProduct.NumberOfUnits - available;

            // Nothing changes when the request fits, including when the units exactly equal the
            // copies available.
            if (adjusted > 0)
            {
                regWkProduct.NumberOfUnits -= adjusted;

                // With 0 available, the units drop to 0 or below and the registration is refused.
                if (regWkProduct.NumberOfUnits < 1)
                {
                    return false;
                }

                Meldanix.Logging.ErrorViewerWriter.Write(0,
                    String.Format("Due to limited availability we could only register '{0}' Units for ProductType '{1}'",
                        regWkProduct.NumberOfUnits, (long)regWkProduct.ProductType),
                    Microsoft.Extensions.Logging.LogLevel.Error);
            }

            return true;
        }

        /// <summary>
        /// Rebuilds the cache from stored registrations plus implicit products, under lock(this) so
        /// two refreshes do not interleave.
        /// </summary>
        public void RefreshRegisteredProducts()
        {
            // Monitor locks are reentrant, so this also works when called from inside
            // ValidateAndReregisterRegisteredProducts, which holds the same lock.
            lock (this)
            {
                _registeredProducts = null;
                ILicenseDataAccess da = LicenseDataAccessRegistry.Instance.GetService().Create(this.DataSourceName);
                _registeredProducts = da.GetAllRegisteredWorkstationProductsForWorkstation(this);
                
                if (_implicitProducts != null)
                {
                    _registeredProducts.AddRange(_implicitProducts.ConvertAll<RegisteredWorkstationProduct>(
                        delegate(ProductType p) 
                        { 
                            return new RegisteredWorkstationProduct(this, p, LicenseAssignmentType.UserInitiated); 
                        }));
                }
            }
        }

        /// <summary>
        /// Wraps the product type in a new registration object for this workstation and delegates
        /// to the permission-checking overload.
        /// </summary>
        internal static bool TryRegisterWorkstationProduct(Session session, Workstation workstation, ProductType productType, LicenseAssignmentType lType = LicenseAssignmentType.UserInitiated)
        {
            return Workstation.TryRegisterWorkstationProduct(session, workstation, new RegisteredWorkstationProduct(workstation, productType, lType));
        }

        /// <summary>
        /// Attempts to re-register each invalid registration, holding lock(this) for the whole
        /// pass.
        /// </summary>
        public void ValidateAndReregisterRegisteredProducts(Session session)
        {
            lock (this)
            {
                foreach (var wp in this.RegisteredProducts)
                {
                    if (!wp.IsValid)
                    {
                        // The result is ignored, so a failed re-registration leaves the entry as
                        // it is.
                        Workstation.TryRegisterWorkstationProduct(session, this, wp);
                    }
                }
            }
        }
        #endregion

        #region ILockable Members

        /// <summary>
        /// The lock key is the workstation ID, so a blank unsaved instance locks on its default ID.
        /// </summary>
        public long LockKeyID
        {
            get { return this.ID; }
        }

        public LockType LockType
        {
            get { return LockType.WorkstationRegistration; }
        }

        /// <summary>
        /// Reports the current local time on every read rather than a stored acquisition time.
        /// </summary>
        public DateTime LockTime
        {
            get { return DateTime.Now; }
        }

        #endregion
    }
}

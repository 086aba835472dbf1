/*
 * Wraps one eisgwwebproject data row as a repository item and manages its life in the repository.
 * CreateAsync allocates an ID and fills a new data object. It passes that object to
 * RepositoryItemFactory and then adds the resulting item to the repository. DeleteAsync takes the
 * item and its descendants out again. Property getters read dataObject fields directly, while
 * setters route through SetDataObjectProperty with the matching BindingEventArgs entry. Web
 * services hang off the project as relationship children under
 * RelationshipKeys.EIS.WebProject.GWWebService. Attaching or detaching one fires
 * WebserviceAttachedOrDetachedEvent, and any modification of the project runs
 * UpdateEISGWWebProjectCommand.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Configuration.Repository.Commands.EISGateway;
using Meldanix.Configuration.Repository.Events;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Data;
using Meldanix.Localization;
using FenteLor;
using Meldanix.Types;
using Meldanix.Unity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Registered for RepositoryItemType.EISGWWebProject. The constructor is marked Obsolete with
    /// error set to true, so a direct new does not compile, and instances are built through
    /// RepositoryItemFactory.CreateAsync.
    /// </summary>
    [RepositoryItem(RepositoryItemType.EISGWWebProject)]
    [Guid("E4614866-B75F-4470-850D-67274BFA2944")]
    public class EISGWWebProject
        : RepositoryItem<eisgwwebproject>
    {
        /// <summary>
        /// Transaction method to create a new WebProject instance and add it to the repository
        /// </summary>
        internal static async Task<EISGWWebProject> CreateAsync(Repository repository,
                                                                string eisGWWebProjectName,
                                                                string eisGWNamespace,
                                                                string eisGWProjectVirtualDirectoryName,
                                                                bool createForCopy,
                                                                CancellationToken cancellation)
        {
            var data = new RepositoryItemData();
            // The new row gets a freshly allocated ID and a new install/upgrade code. That code is
            // a GUID in "B" format, meaning 32 hex digits with hyphens inside braces, converted to
            // upper case.
            var eisGWWebProjectDataObject = new eisgwwebproject
            {
                webserviceprojnum = repository.AllocateNewID(RepositoryItemType.EISGWWebProject),
                webprojectname = eisGWWebProjectName,
                eisgwnamespace = eisGWNamespace,
                virtualdirname = eisGWProjectVirtualDirectoryName,
                installupgradecode = Guid.NewGuid().ToString("B").ToUpper()
             };
            data.AddDataObject(eisGWWebProjectDataObject);
            // CanConfigure is stored in the item data before the factory call, so the item is
            // constructed with it already set.
            data.SetProperty("CanConfigure", true);

            var item = await RepositoryItemFactory.CreateAsync<EISGWWebProject>(repository, RepositoryItemType.EISGWWebProject, data, cancellation);
            // OnCreated runs before AddRepositoryItemAsync, so the item is initialised before the
            // repository holds it.
            item.OnCreated();

            await repository.AddRepositoryItemAsync(item);

            return item;
        }

        /// <summary>
        /// Removes every descendant first and then the project itself, so the project is never
        /// removed while its children are still in the repository.
        /// </summary>
        internal static async Task DeleteAsync(EISGWWebProject webProject)
        {
            // The descendants are copied into an array before any removal, so the loop does not
            // enumerate a sequence that the removals could change.
            Repository repository = webProject.Repository;

            // get descendants
            RepositoryItem[] items = webProject.GetDecendants().ToArray();
            // remove from repository
            foreach (RepositoryItem item in items)
            {
                await repository.RemoveRepositoryItemAsync(item);
            }
            await repository.RemoveRepositoryItemAsync(webProject);
        }

        /// <summary>
        /// Fetches every item of the EISGWWebProject type from the repository.
        /// </summary>
        public static Task<RepositoryItemList<EISGWWebProject>> GetEISProjectsAsync(Repository repository, CancellationToken cancellation)
        {
            return repository.GetAllItemsAsync<EISGWWebProject>(RepositoryItemType.EISGWWebProject, cancellation);
        }

        #region Database Column Functions

        #region ID

        /// <summary>
        /// These static accessor pairs go to the base constructor together with the ID and name
        /// column constants. The base class can then read and write the ID and name without knowing
        /// the eisgwwebproject type.
        /// </summary>
        private static Func<eisgwwebproject, long> fnGetID = o => o.webserviceprojnum;
        private static Action<eisgwwebproject, long> fnSetID = (o, v) => { o.webserviceprojnum = v; };

        #endregion

        #region Name

        private static Func<eisgwwebproject, string> fnGetName = o => o.webprojectname;
        private static Action<eisgwwebproject, string> fnSetName = (o, v) => { o.webprojectname = v; };

        #endregion

        #endregion

        #region FromID

        public static Task<EISGWWebProject> FromIDAsync(Repository repository, ItemID id)
        {
            // Whatever TryGetRepositoryItemAsync yields for an unknown ID is returned unchanged.
            return repository.TryGetRepositoryItemAsync<EISGWWebProject>(id);
        }

        /// <summary>
        /// Returns null for a null name without querying the repository. Otherwise it returns the
        /// first item of this type with that name, or null when none matches.
        /// </summary>
        public static EISGWWebProject FromName(Repository repository, string name)
        {
            if (name != null)
            {
                if (repository.TryGetFirstItem(name, RepositoryItemType.EISGWWebProject, out EISGWWebProject item))
                {
                    return item;
                }
            }
            return null;
        }

        #endregion
        
        #region Constructor

        /// <summary>
        /// Only the factory should call this, because the attribute turns direct use into a compile
        /// error. It just forwards the column constants and the accessor delegates.
        /// </summary>
        [Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
        public EISGWWebProject(Repository repository,
                               RepositoryItemType itemType,
                               RepositoryItemData itemData)
            : base(repository,
                   itemType,
                   itemData,
                   eisgwwebproject.Columns.WEBSERVICEPROJNUM,
                   eisgwwebproject.Columns.WEBPROJECTNAME,
                   fnGetID,
                   fnSetID,
                   fnGetName,
                   fnSetName)
        {
        }

        public override string ToString()
        {
            // Returns the raw web project name, which can be null if the row holds none.
            return EISGWWebProjectName;
        }

        #endregion

        #region DataMembers

        /// <summary>
        /// Every string property here follows the same pattern. The getter reads the field
        /// directly. The setter hands the old value, the new value, a current-culture comparison,
        /// an assignment lambda and the property's BindingEventArgs entry to SetDataObjectProperty.
        /// </summary>
        public string NameSpace
        {
            get
            {
                return this.dataObject.eisgwnamespace;
            }
            set
            {
                SetDataObjectProperty(dataObject.eisgwnamespace,
                                      value,
                                      StringComparison.CurrentCulture,
                                      v => { this.dataObject.eisgwnamespace = v; },
                                      BindingEventArgs.NameSpace);
            }
        }

        public string VirtualDirectoryName
        {
            get
            {
                return this.dataObject.virtualdirname;
            }
            set
            {
                SetDataObjectProperty(dataObject.virtualdirname,
                                      value,
                                      StringComparison.CurrentCulture,
                                      v => { this.dataObject.virtualdirname = v; },
                                      BindingEventArgs.VIrtualDirectoryName);
            }
        }

        /// <summary>
        /// Filled with a generated GUID string when the project is created. It can still be
        /// replaced through this setter.
        /// </summary>
        public string InstallUpgradeCode

        {
            get
            {
                return this.dataObject.installupgradecode;
            }
            set
            {
                SetDataObjectProperty(dataObject.installupgradecode,
                                value,
                                StringComparison.CurrentCulture,
                                v => { this.dataObject.installupgradecode = v; },
                                BindingEventArgs.InstallUpgradeCode);
            }
        }

        public string EISGWWebProjectName
        {
            get
            {
                return this.dataObject.webprojectname;
            }
            set
            {
                SetDataObjectProperty(dataObject.webprojectname,
                                      value,
                                      StringComparison.CurrentCulture,
                                      v => { this.dataObject.webprojectname = v; },
                                      BindingEventArgs.EISGWWebProjectName);
            }
        }

        /// <summary>
        /// Published flag is a long value to hold multiple flags
        /// </summary>
        public long PublishedFlag
        {
            get
            {
                return this.dataObject.flags;
            }
            set
            {
                // Uses the non-string overload of SetDataObjectProperty, so no StringComparison is
                // passed for this long value.
                SetDataObjectProperty(dataObject.flags,
                                      value,
                                      v => { this.dataObject.flags = v; },
                                      BindingEventArgs.PublishedFlag);
            }
        }

        public bool IsWebProjectPublished
        {
            get
            {
                // True if either publish bit is set. For example, flags with only
                // Prj_PublishedToAppServer set give true here, false for
                // IsWebProjectPublishedToInstaller and true for
                // IsWebProjectPublishedToApplicationServer.
                return this.dataObject.flags.IsFlagSet(WebProjectFlags.Prj_Published) ||
                    this.dataObject.flags.IsFlagSet(WebProjectFlags.Prj_PublishedToAppServer);
            }
        }

        public bool IsWebProjectPublishedToInstaller
        {
            get
            {
                // Checks only the Prj_Published bit and ignores the application server bit.
                return this.dataObject.flags.IsFlagSet(WebProjectFlags.Prj_Published);
            }
        }

        public bool IsWebProjectPublishedToApplicationServer
        {
            get
            {
                // Checks only the Prj_PublishedToAppServer bit.
                return this.dataObject.flags.IsFlagSet(WebProjectFlags.Prj_PublishedToAppServer);
            }
        }

        #endregion

        #region Related Members

        /// <summary>
        /// Does the item have any EIS Webservice items
        /// </summary>
        public Task<Boolean> GetHasEISWebServicesAsync(CancellationToken cancellation)
        {
            // Asks only whether at least one child exists under the GWWebService key, without
            // loading the children.
            return this.Repository.RelationshipManager.HasAnyChildrenAsync(
                this,
                RelationshipKeys.EIS.WebProject.GWWebService,
                cancellation);
        }


        /// <summary>
        /// Returns an IEnumerable of EISGWWebservice instances
        /// </summary>
        public IEnumerable<EISGWWebService> EISGWWebServices
        {
            get
            {
                // Synchronous counterpart of GetEISGWWebServicesAsync, using the same relationship
                // key.
                return this.Repository.RelationshipManager.GetChildren<EISGWWebService>(this, RelationshipKeys.EIS.WebProject.GWWebService);
            }
        }

        public Task<IEnumerable<EISGWWebService>> GetEISGWWebServicesAsync(CancellationToken cancellation)
        {
            return this.Repository.RelationshipManager.GetChildrenAsync<EISGWWebService>(
                this,
                RelationshipKeys.EIS.WebProject.GWWebService,
                cancellation);
        }

        #endregion

        #region Events

        /// <summary>
        /// The event ID is registered once, when this nested class is first initialised. All
        /// instances share it to look up their own event manager.
        /// </summary>
        private static class EventTypes
        {
            public static readonly int WebserviceAttachedOrDetached = RegisterRepositoryItemEvent();
        }

        /// <summary>
        /// Returns the manager for the single event that both AttachEISWebServiceAsync and
        /// DetachEISWebServiceAsync fire.
        /// </summary>
        public RepositoryItemWeakAsyncEventManager<WebserviceEventArgs> WebserviceAttachedOrDetachedEvent
        {
            get
            {
                return GetEventManager<WebserviceEventArgs>(EventTypes.WebserviceAttachedOrDetached);
            }
        }

        #endregion

        #region BindingEventArgs

        /// <summary>
        /// This Class contains a list of all the Event Args that a binding will make use to detect a change
        /// on a specified property.
        /// </summary>
        public class BindingEventArgs : RepositoryItemBindingEventArgs
        {
            /// <summary>
            /// Each entry is built from a property lambda, so the change argument carries that
            /// property's name. The setters above pass these entries to identify which property
            /// changed.
            /// </summary>
            public static readonly System.ComponentModel.PropertyChangedEventArgs EISGWWebProjectName = PropertyHelper.CreateEventArg<EISGWWebProject, string>(o => o.EISGWWebProjectName);
            public static readonly System.ComponentModel.PropertyChangedEventArgs NameSpace = PropertyHelper.CreateEventArg<EISGWWebProject, string>(o => o.NameSpace);
            public static readonly System.ComponentModel.PropertyChangedEventArgs VIrtualDirectoryName = PropertyHelper.CreateEventArg<EISGWWebProject, string>(o => o.VirtualDirectoryName);
            public static readonly System.ComponentModel.PropertyChangedEventArgs PublishedFlag = PropertyHelper.CreateEventArg<EISGWWebProject, long>(o => o.PublishedFlag);
            public static readonly System.ComponentModel.PropertyChangedEventArgs InstallUpgradeCode = PropertyHelper.CreateEventArg<EISGWWebProject, string>(o => o.InstallUpgradeCode);
        }

        #endregion
        #region Attach & Detachem Services

        /// <summary>
        /// Add EIS Component
        /// </summary>
        internal async Task AttachEISWebServiceAsync(EISGWWebService eisGWWebservice)
        {
            // The service must already point at this project before the relationship is added.
            // Otherwise a localized exception names both the service and the project.
            if (eisGWWebservice.EISGWWebProject != this)
            {
                throw new Exception(Strings.GetString("STR_OS_WEBSERVICE_DOES_NOT_REFERENCE_PROJECT", eisGWWebservice.Name, this.Name));
            }

            // A false result from TryAddChildAsync is reported as a duplicate service in this
            // project.
            if (!await this.Repository.RelationshipManager.TryAddChildAsync(this, eisGWWebservice, RelationshipKeys.EIS.WebProject.GWWebService))
            {
                throw new Exception(
                    Strings.GetString("STR_OS_CANNOT_INSERT_DUPLICATE_WEBSERVICE_IN_THE_PROJECT", eisGWWebservice.Name, this.Name));
            }

            // Fires only after the relationship has been added. Attach and detach pass the same
            // argument shape, the project and the service.
            await WebserviceAttachedOrDetachedEvent.FireEventAsync(this, new WebserviceEventArgs(this, eisGWWebservice));
        }

        internal async Task DetachEISWebServiceAsync(EISGWWebService eisGWWebservice)
        {
            // RemoveChild is synchronous here. A false result means the service was not a child
            // under this key, and that raises an exception with a plain, non-localized message.
            if (!this.Repository.RelationshipManager.RemoveChild(this, eisGWWebservice, RelationshipKeys.EIS.WebProject.GWWebService))
            {
                throw new Exception(string.Format("Web Project {0} does not contain the Web Service {1}",
                                                  this.Name,
                                                  eisGWWebservice.Name));
            }

            // Fires only after the relationship has actually been removed.
            await WebserviceAttachedOrDetachedEvent.FireEventAsync(this, new WebserviceEventArgs(this, eisGWWebservice));
        }

        #endregion

        protected override Task OnModifiedExistingItemOverrideAsync(RepositoryItem.ChangeType changeType, string propertyName, CancellationToken cancellation)
        {
            // Runs UpdateEISGWWebProjectCommand for this item on every modification, whatever
            // changeType or propertyName is given.
            return this.Repository.ExecuteCommandAsync(new UpdateEISGWWebProjectCommand(this), cancellation);
        }


        /// <summary>
        /// Determines if the specified WebProject name is already used by another item
        /// </summary>
        public static async Task<Boolean> IsNameInUseAsync(Repository repository,
                                                           RepositoryItem ignoreItem,
                                                           String name,
                                                           CancellationToken cancellation)
        {
            // With no matches the result is false. With a null ignoreItem, any match gives true.
            // With ignoreItem set, the result is true only if some match has a different ID. For
            // example, matches [A] with ignoreItem A give false, while matches [A, B] with
            // ignoreItem A give true.
            var items = await repository.TryGetItemsAsync<RepositoryItem>(name, RepositoryItemType.EISGWWebProject, cancellation);
            return items.Length > 0 && (ignoreItem == null || items.Any(o => o.ID != ignoreItem.ID));
        }
    }
}

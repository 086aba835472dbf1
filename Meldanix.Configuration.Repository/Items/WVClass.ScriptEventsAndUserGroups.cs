/*
 * Implements part of a WorkView class: its script events, user group access, Unity script hooks
 * and the members of the WorkView class interface. Script event calls are passed on to the class's
 * default screen. User group access is kept as relationship entries in the repository's
 * relationship manager, with each entry's data carrying the access rights. Attaching or detaching
 * a group raises an event only when the relationship manager reports a change. Renaming a class
 * also renames the matching attributes on association classes that point to it.
 */
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Configuration.Repository.Events;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Configuration.Repository.Items.WorkView.Components;
using FenteLor;
using Meldanix.Types;
using Meldanix.Workflow;
using Meldanix.WorkView;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Items
{
    public partial class WVClass : RepositoryItem<rmclass>, IUserGroupAccessWithRights<AccessRight>, IWVApplicationScope, Common.Core.WorkView.IWVClass, ISupportWorkViewEvents, IScriptEventSource
    {
        /// <summary>
        /// Delegates that read and write the ID and name columns of the underlying rmclass record.
        /// </summary>
        private static readonly Func<rmclass, long> fnGetID = (o) => (o.classid);
        private static readonly Action<rmclass, long> fnSetID = (o, v) => o.classid = v;
        private static readonly Func<rmclass, string> fnGetName = (o) => (o.classname);
        private static readonly Action<rmclass, string> fnSetName = (o, v) => o.classname = v;

        #region IScriptEventSource
        /// <summary>
        /// Calls _defaultScreen directly, so a default screen must exist; the same holds for
        /// ClearEvent, GetCustomActionTypes, GetEventScript and SetEventScript.
        /// </summary>
        public string GetScriptKey(ComponentScriptEventType scriptType)
        {
            return _defaultScreen.GetScriptKey(scriptType);
        }

        public Task<IEnumerable<ComponentScriptEventType>> GetConfiguredEventsAsync(CancellationToken cancellation = default(CancellationToken))
        {
            // Without a default screen, the task completes with an empty sequence instead of null.
            if (_defaultScreen != null)
                return _defaultScreen.GetConfiguredEventsAsync(cancellation);
            return Task.FromResult(Enumerable.Empty<ComponentScriptEventType>());
        }

        public void ClearEvent(ComponentScriptEventType eventType, bool isCustomActionRule)
        {
            _defaultScreen.ClearEvent(eventType, isCustomActionRule);
        }

        public List<CustomActionType> GetCustomActionTypes(ComponentScriptEventType eventType)
        {
            return _defaultScreen.GetCustomActionTypes(eventType);
        }

        public string GetEventScript(ComponentScriptEventType type, bool isCustomActionRule)
        {
            return _defaultScreen.GetEventScript(type, isCustomActionRule);
        }

        /// <summary>
        /// The handler type picks which script slot of the event receives the value on the default
        /// screen.
        /// </summary>
        public void SetEventScript(ComponentScriptEventType eventType, CustomActionType handlerType, string value)
        {
            _defaultScreen.SetEventScript(eventType, handlerType, value);
        }

        public Task<IEnumerable<ComponentScriptEventType>> GetSupportedEventTypesAsync(CancellationToken cancellation = default(CancellationToken))
        {
            if (_defaultScreen != null)
                return _defaultScreen.GetSupportedEventTypesAsync(cancellation);
            return Task.FromResult(Enumerable.Empty<ComponentScriptEventType>());
        }
        #endregion 

        /// <summary>
        /// A class is its own rules scope, so an already completed task is returned.
        /// </summary>
        public Task<WVClass> GetWVClassRulesScopeToAsync(CancellationToken cancellation = default(CancellationToken))
        {
            return Task.FromResult(this);
        }

        #region IUserGroupAccessWithRights Implementation

        /// <summary>
        /// A lazy iterator, so every enumeration reads the relationship children again.
        /// </summary>
        public IEnumerable<UserGroupWithRights<AccessRight>> UserGroupsWithAccess {
            get {
                foreach (var item in Repository.RelationshipManager.GetChildrenValues(this, Common.Core.Repository.RelationshipKeys.WorkView.Class.UserGroup))
                {
                    // On first read the entry data is a raw Element holding a "Rights" column. It
                    // is turned into a UserGroupWithRights and written back to item.Data, so later
                    // enumerations skip this conversion and go straight to the cast.
                    if (item.Data is Element)
                    {
                        var eItem = (Element)item.Data;
                        // Enum.Parse accepts a member name or a numeric string. Text that is
                        // neither throws ArgumentException, and this happens while the caller is
                        // enumerating.
                        AccessRight rights = (AccessRight)Enum.Parse(typeof(AccessRight), Convert.ToString(eItem["Rights"]));

                        item.Data = new UserGroupWithRights<AccessRight>((UserGroup)item.Item, rights, this);
                    }

                    // Data that is neither an Element nor a UserGroupWithRights makes this cast
                    // throw InvalidCastException.
                    yield return (UserGroupWithRights<AccessRight>)item.Data;
                }
            } 
        }

        /// <summary>
        /// Explicit interface implementation, so it can be reached only through
        /// IUserGroupAccessWithRights&lt;AccessRight&gt;.
        /// </summary>
        async Task<UserGroupWithRights<AccessRight>> IUserGroupAccessWithRights<AccessRight>.AttachUserGroupAsync(UserGroup userGroup, AccessRight rights)
        {
            // Repositories are compared by reference; a group from another repository is rejected
            // before any relationship is touched.
            if (Repository != userGroup.Repository)
                throw new ArgumentException(String.Format("User Group {0} does not belong in the same repository as Class {1}", userGroup.Name, this.Name));
            UserGroupWithRights<AccessRight> ugRights = new UserGroupWithRights<AccessRight>(userGroup, rights, this);
            // ugRights is stored as the relationship data, so UserGroupsWithAccess later returns
            // it without conversion. A false result means the group is already attached, and in
            // that case UserGroupAttached is not raised.
            if (!await Repository.RelationshipManager.TryAddChildAsync(this, ugRights.UserGroup, Common.Core.Repository.RelationshipKeys.WorkView.Class.UserGroup, ugRights))
                throw new ArgumentException(String.Format("Class {0} already contains User Group {1}", Name, userGroup.Name));
            else
                OnUserGroupAttached(userGroup);
            return ugRights;
        }

        async Task IUserGroupAccessWithRights<AccessRight>.DetachUserGroupAsync(UserGroup userGroup)
        {
            // Detaching a group that is not attached does nothing, and UserGroupDetached is raised
            // only when a relationship was actually removed.
            if(await Repository.RelationshipManager.RemoveChildAsync(this, userGroup, Common.Core.Repository.RelationshipKeys.WorkView.Class.UserGroup))
                OnUserGroupDetached(userGroup);
        }

        public event EventHandler<RepositoryItemEventArgs<UserGroup>> UserGroupAttached;
        /// <summary>
        /// With no subscribers, the null-conditional call does nothing.
        /// </summary>
        protected void OnUserGroupAttached(UserGroup usergroup) { UserGroupAttached?.Invoke(this, new RepositoryItemEventArgs<UserGroup>(usergroup)); }

        public event EventHandler<RepositoryItemEventArgs<UserGroup>> UserGroupDetached;
        protected void OnUserGroupDetached(UserGroup usergroup) { UserGroupDetached?.Invoke(this, new RepositoryItemEventArgs<UserGroup>(usergroup)); }

        #endregion

        protected override void OnNameChanged()
        {
            // Blocks the calling thread until every class in the repository has been loaded.
            IEnumerable<WVClass> classes = AsyncUtils.RunSynchronously<RepositoryItemList<WVClass>>(() => GetClassesAsync(Repository, CancellationToken.None));
            foreach (WVClass classItem in classes.Where(x => x.IsAssociationClass))
            {
                // Only the first attribute per association class whose RelatedClassID equals this
                // class's ID is renamed to the new name.
                WVAttribute relationAttribute = classItem.Attributes.FirstOrDefault(x => x.RelatedClassID == this.ID);
                if (relationAttribute != null)
                {
                    relationAttribute.Name = this.Name;
                }
            }
        }

        /// <summary>
        /// One static array shared by every WVClass instance and exposed as-is through
        /// SupportedEventTypes.
        /// </summary>
        private static readonly WorkViewSupportedEventType[] _supportedEvents = { 
            new WorkViewSupportedEventType(EventType.AutoAttach, WorkflowEventSource.WVClass, false),
            new WorkViewSupportedEventType(EventType.AutoSave, WorkflowEventSource.WVClass, false),
            new WorkViewSupportedEventType(EventType.CreateNew, WorkflowEventSource.WVClass, false),
            new WorkViewSupportedEventType(EventType.Validate, WorkflowEventSource.WVClass, true) ,
            new WorkViewSupportedEventType(EventType.ConversionBefore, WorkflowEventSource.WVClass),
            new WorkViewSupportedEventType(EventType.ConversionAfter, WorkflowEventSource.WVClass) ,
            new WorkViewSupportedEventType(EventType.Delete, WorkflowEventSource.WVClass),
            new WorkViewSupportedEventType(EventType.ConversionRetrieve, WorkflowEventSource.WVClass, false),
            new WorkViewSupportedEventType(EventType.OnLoad, WorkflowEventSource.WVClass, true, false),
            new WorkViewSupportedEventType(EventType.OnValidSave, WorkflowEventSource.WVClass, true, false),
            new WorkViewSupportedEventType(EventType.OnClose, WorkflowEventSource.WVClass, true, false),
        };
        public IEnumerable<WorkViewSupportedEventType> SupportedEventTypes { get { return _supportedEvents; } }

        public Task<IEnumerable<WFEvent>> GetWorkflowEventsAsync(CancellationToken cancellation)
        {
            // Workflow events are found as parent items of type WFEvent.
            return GetParentsAsync<WFEvent>(cancellation, RepositoryItemType.WFEvent);
        }

        private static Dictionary<WVClass, WVClass> _mapPendinExtensions = new Dictionary<WVClass, WVClass>();

        public IEnumerable<WVUnityScriptHookInfo> UnityScriptEvents
        {
            get
            {
                // Each rmunityscript data object describes one Unity script hook on this class.
                var items = GetDataObjects<rmunityscript>();
                foreach (var obj in items)
                {
                    // Records whose project cannot be resolved are skipped rather than returned
                    // with a null project.
                    var proj = UnityProject.FromID(Repository, new ItemID(RepositoryItemType.UnityProject, obj.projectid));
                    if (proj != null)
                    {
                        // A status of 1 is passed as true and any other value as false; scripttype
                        // is cast straight to UnityScriptType.
                        yield return new WVUnityScriptHookInfo(proj, obj.status == 1, (UnityScriptType)obj.scripttype);
                    }
                }
            }
        }

        public WorkflowEventSource WorkflowEventSource { get { return WorkflowEventSource.WVClass; } }

        /// <summary>
        /// The class counts as saved once its ID reports IsSaved.
        /// </summary>
        public bool IsSavedInDatabase { get { return ID.IsSaved; } }

        public Guid guid
        {
            get
            {
                // The first read creates a random Guid, and later reads return the stored value.
                if (!_guid.HasValue)
                    _guid = Guid.NewGuid();
                return _guid.Value;
            }
        }

        public Task SetUnityScriptEventActiveStatusAsync(UnityScriptType scriptType, bool setActive, CancellationToken cancellation)
        {
            return RepositoryUtils.SetWVEventSourceScriptHookActiveStatusAsync(this, scriptType, setActive, cancellation);
        }

        public Task DeleteUnityScriptEventAsync(UnityScriptType scriptType, long projectId, CancellationToken cancellation)
        {
            // The local record is matched by project ID only, and the first match is taken. If no
            // record matches, FirstOrDefault yields null, which is still passed to
            // RemoveDataObject.
            var scriptData = GetDataObjects<rmunityscript>().Where(x => x.projectid == projectId).FirstOrDefault();
            RepositoryItemData.RemoveDataObject(scriptData, "");
            // The local data object is removed before the hook itself is deleted through
            // RepositoryUtils.
            return RepositoryUtils.DeleteUnityScriptEventHook(this, scriptType, cancellation);
        }

        /// <summary>
        /// These interface adapters pass CancellationToken.None, so calls made through
        /// Common.Core.WorkView.IWVClass cannot be cancelled.
        /// </summary>
        async Task<IEnumerable<Common.Core.WorkView.IValidationAttribute>> Common.Core.WorkView.IWVClass.GetAttributesAsync()
        {
            return await GetAttributesAsync(CancellationToken.None);
        }

        async Task<IEnumerable<Common.Core.WorkView.IValidationAttribute>> Common.Core.WorkView.IWVClass.GetNativeAttributesAsync()
        {
            return await GetNativeAttributesAsync(CancellationToken.None);
        }

        async Task<Common.Core.WorkView.IWVClass> Common.Core.WorkView.IWVClass.GetBaseClassAsync()
        {
            // A base class is looked up only when ExtendsClassID is set and differs from
            // ItemID.None; otherwise the result is null.
            if (ExtendsClassID != null && ExtendsClassID != Common.Core.Configuration.ItemID.None)
                return await Repository.TryGetRepositoryItemAsync<WVClass>(ExtendsClassID);
            return null;
        }

        async Task<IEnumerable<Common.Core.WorkView.IWVApplication>> Common.Core.WorkView.IWVClass.GetApplicationsAsync()
        {
            return await GetApplicationsAsync(CancellationToken.None);
        }

        bool Common.Core.WorkView.IWVClass.CompositeKeysExist()
        {
            // The check runs through the repository's server methods, keyed by this class's
            // DatabaseID.
            return Repository.ServerMethods.WorkView.CompositeKeysExist(DatabaseID);
        }

        async Task<IEnumerable<Common.Core.WorkView.IWVClass>> Common.Core.WorkView.IWVClass.GetExtendedClassesAsync(bool includeDescendants)
        {
            // Descendants are included only when includeDescendants is true.
            return await GetExtendedClassesAsync(includeDescendants);
        }

        #region Null Implementation Thunking
        /// <summary>
        /// Item exposes the default screen as this class's repository item.
        /// </summary>
        public RepositoryItem Item { get { return _defaultScreen; } }
        #endregion 

        public partial class BindingEventArgs : RepositoryItemBindingEventArgs
        {

        }
    }
}

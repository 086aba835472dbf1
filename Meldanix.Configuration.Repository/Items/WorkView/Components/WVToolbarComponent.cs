using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository.Commands.WorkView;
using Meldanix.Configuration.Repository.Events.WorkView;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Localization;
using Meldanix.WorkView;

namespace Meldanix.Configuration.Repository.Items.WorkView.Components
{
    /// <summary>
    /// Represents a WorkView Toolbar Component.
    /// </summary>
    public class WVToolbarComponent : WVComponentBase, IConfigToolbarComponent, ISequenceableChild<WVComponentBase>
    {
        /// <summary>
        /// Gets the default name.
        /// </summary>
        /// <value>The default name.</value>
        public static readonly string DefaultName = Strings.GetString( "STR_WV_TOOLBAR" );

        /// <summary>
        /// Initializes a new instance of the <see cref="WVToolbarComponent"/> class.
        /// </summary>
        /// <param name="repository">The repository.</param>
        /// <param name="itemType">The type of the item.</param>
        /// <param name="itemData">The item data.</param>
        public WVToolbarComponent( Repository repository, RepositoryItemType itemType, RepositoryItemData itemData )
            : base( repository, itemType, itemData )
        {
        }

        /// <summary>
        /// Class to help in the creation of Toolbars.
        /// </summary>
        public class ToolbarCreationSettings : IComponentCreator
        {
            /// <summary>
            /// The top level component
            /// </summary>
            public static readonly ComponentType TopLevelComponent = ComponentType.Toolbar;

            /// <summary>
            /// The private constructor means instances come only from
            /// GetDefaultCreationSettingsAsync, so callers always go through the async factory even
            /// though this type has no settings of its own.
            /// </summary>
            private ToolbarCreationSettings()
            {
            }

            /// <summary>
            /// Gets the default creation settings for Toolbar Component creation.
            /// </summary>
            /// <returns>A task to create the default settings.</returns>
            public static Task<ToolbarCreationSettings> GetDefaultCreationSettingsAsync()
            {
                // Nothing here needs awaiting; Task.FromResult keeps the same async shape that
                // creators with real settings use.
                return Task.FromResult( new ToolbarCreationSettings() );
            }

            /// <summary>
            /// Creates a toolbar component asynchronous.
            /// </summary>
            /// <param name="repository">The repository.</param>
            /// <param name="parentComponent">The parent component.</param>
            /// <param name="primaryComponentID">The primary component identifier.</param>
            /// <param name="componentGuid">The component unique identifier.</param>
            /// <param name="cancellation">The cancellation token.</param>
            /// <returns>Task&lt;WVToolbarComponent&gt;.</returns>
            public Task<WVToolbarComponent> CreateToolbarComponentAsync(
                Repository repository,
                WVComponentBase parentComponent,
                ItemID primaryComponentID,
                Guid componentGuid,
                CancellationToken cancellation = default( CancellationToken ) )
            {
                // This passes every argument straight to the static CreateAsync, so a toolbar
                // built through settings gets the same docking default as one built directly.
                return CreateAsync( repository, 
                    parentComponent, 
                    primaryComponentID, 
                    componentGuid, 
                    cancellation );
            }

            /// <summary>
            /// This is an explicit interface implementation, so generic creation code that only
            /// knows IComponentCreator reaches toolbar creation here. The await widens the toolbar
            /// result to WVComponentBase.
            /// </summary>
            async Task<WVComponentBase> IComponentCreator.CreateComponentAsync(
                Repository repository,
                WVComponentBase parentComponent,
                ItemID primaryComponentID,
                Guid componentGuid,
                CancellationToken cancellation )
            {
                // ConfigureAwait(false) avoids resuming on the caller's synchronization context.
                return await CreateToolbarComponentAsync( 
                    repository, 
                    parentComponent, 
                    primaryComponentID, 
                    componentGuid, 
                    cancellation
                ).ConfigureAwait( false );
            }
        }

        /// <summary>
        /// Creates a <see cref="ComponentDockingProperty.Unset">docking disabled</see>
        /// Toolbar Component.
        /// </summary>
        /// <param name="repository">The repository to create the component in</param>
        /// <param name="parentComponent">The parent component of the new Toolbar Component</param>
        /// <param name="primaryComponentID">The Primary Component ID of the new Toolbar Component</param>
        /// <param name="componentGuid">Specifies the GUID for this component</param>
        /// <param name="cancellation">support cancelling an asynchronous operation</param>
        /// <returns>A new <see cref="WVToolbarComponent"/>.</returns>
        public static async Task<WVToolbarComponent> CreateAsync(
            Repository repository,
            WVComponentBase parentComponent,
            ItemID primaryComponentID,
            Guid componentGuid,
            CancellationToken cancellation = default( CancellationToken ) )
        {
            // The parent and primary component IDs are passed through as given, unlike view
            // creation, which passes null for both. The cancellation token is not passed to this
            // call.
            WVToolbarComponent newComponent = await CreateBaseComponentAsync<WVToolbarComponent>(
                repository,
                parentComponent,
                primaryComponentID,
                ComponentType.Toolbar,
                DefaultName,
                componentGuid
            );

            // Default to Docking OFF
            newComponent.DockingMode = ComponentDockingProperty.Unset;

            // DockingMode has already been written through its setter, so a property-changed
            // notification may be raised before the caller gets the component.
            return newComponent;
        }

        /// <summary>
        /// Docking mode (takes up Top, Bottom, Left, Right, None)
        /// </summary>
        public ComponentDockingProperty DockingMode
        {
            // Docking is stored in the Appearance component property as a long and cast back to
            // the enum, so Appearance must not hold an unrelated value for toolbars.
            get => (ComponentDockingProperty)GetComponentPropertyAsLong( ComponentProperty.Appearance );

            // The current and new values are compared as longs. Storing the value and raising
            // BindingEventArgs.DockingMode are left to SetDataObjectProperty.
            set => SetDataObjectProperty(
                ( long )DockingMode,
                ( long )value,
                v => AddOrUpdateComponentProperty( ComponentProperty.Appearance, v ),
                BindingEventArgs.DockingMode );
        }

        /// <summary>
        /// Gets the style name2 style displayer.
        /// </summary>
        /// <returns>SortedDictionary&lt;System.String, WVStyleDisplayer&gt;.</returns>
        protected override SortedDictionary<string, WVStyleDisplayer> GetStyleName2StyleDisplayer()
        {
            // A toolbar has no named styles, so it always returns an empty map. A new instance is
            // made on each call so callers cannot share one mutable dictionary.
            return new SortedDictionary<string, WVStyleDisplayer>();
        }

        /// <inheritdoc cref="ISequenceableChild{T}.MoveChildToIndexAsync"/>
        public async Task MoveChildToIndexAsync(
            WVComponentBase child,
            int toIndex,
            CancellationToken cancellation = default( CancellationToken ) )
        {
            // The relationship manager reorders first, and a false result means nothing moved. In
            // that case no command runs and no event fires.
            bool success = await Repository.RelationshipManager.MoveToIndexAsync(
                this,
                child,
                toIndex,
                RelationshipKeys.WorkView.Component.ChildComponent,
                cancellation
            )
            .ConfigureAwait( false );

            // The command and the event run only after a successful reorder, so listeners never
            // see a move that did not happen.
            if (success)
            {
                MoveChildCommand<WVComponentBase, WVComponentBase> moveCommand = new MoveChildCommand<WVComponentBase, WVComponentBase>( this, child, toIndex );
                // The caller's cancellation token is not passed here; this call always gets a
                // default token, so the command cannot be cancelled once the reorder has been
                // made.
                await Repository.ExecuteCommandAsync( moveCommand, default( CancellationToken ) );

                // The event carries only the moved child, not the whole new order, so handlers
                // that need the order must read it again.
                await ChildComponentSequenceChangedEvent.FireEventAsync(
                    this,
                    new WVComponentChildrenEventArgs
                    (
                        component: this,
                        childComponent: child
                    )
                ).ConfigureAwait( false );
            }
        }
        /// <summary>
        /// This is an explicit implementation, so the order can only be read through
        /// ISequenceableChild. It uses the same ChildComponent key that MoveChildToIndexAsync
        /// reorders.
        /// </summary>
        Task<IEnumerable<WVComponentBase>> ISequenceableChild<WVComponentBase>.GetSequencedChildrenAsync( CancellationToken cancellation )
        {
            // The order returned is whatever the relationship manager keeps for ChildComponent. No
            // sorting is done here.
            return Repository.RelationshipManager.GetChildrenAsync<WVComponentBase>(
                this,
                RelationshipKeys.WorkView.Component.ChildComponent,
                cancellation );
        }

        /// <summary>
        /// Event arguments that are used for Bindings
        /// </summary>
        public class BindingEventArgs : WVComponentBase.BindingEventArgs
        {
            /// <summary>
            /// Event arguments for DockingMode
            /// </summary>
            public static readonly PropertyChangedEventArgs DockingMode = PropertyHelper.CreateEventArg<WVToolbarComponent, ComponentDockingProperty>( o => o.DockingMode );

            /// <inheritdoc cref="BindingEventArgs" />
            public BindingEventArgs() { }
        }

        /// <summary> The top level component type </summary>
        public const ComponentType TopLevelComponentType
            = ComponentType.Toolbar;
    }
}

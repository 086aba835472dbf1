using System;
using System.Collections.Generic;
using Meldanix.WorkView.RuleBuilder;

namespace Meldanix.WorkView.Solutions
{
    /// <summary>
    /// Screens, views, view items, components and templates. Overloads take either a session or a
    /// data source name with a user.
    /// </summary>
    public interface IComponentManager
    {
        /// <summary>
        /// Return the Screen with the given ID, or null if not found.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="screenId">The screen identifier.</param>
        /// <returns>The <see cref="IScreen"/> object.</returns>
        IScreen GetScreenByID(ISession session, long screenId);

        /// <summary>
        /// Takes an explicit data source and user instead of a session.
        /// </summary>
        IScreen GetScreenByID(string dataSourceName, IUser user, long screenId);

        /// <summary>
        /// Gets a screen from its UUID, checking to see if the user has access to view the screen.
        /// </summary>
        IScreen GetScreenByUUID(ISession session, Guid screenGuid);

        /// <summary>
        /// Retrieve all screens associated with the given class
        /// </summary>
        /// <param name="dataSourceName">The data source name.</param>
        /// <param name="classId">The class identifier</param>
        /// <returns>A generic <see cref="IReadOnlyList{T}">IReadOnlyList</see> of <see cref="IScreen">IScreen</see>s</returns>
        IReadOnlyList<IScreen> GetAllScreensForClass(string dataSourceName, long classId);

        /// <summary>
        /// Retrieve all screens associated with the given class where the (native) user has permission
        /// to view the screen.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="classId">The class identifier</param>
        /// <returns>A generic <see cref="IReadOnlyList{T}">IReadOnlyList</see> of <see cref="IScreen">IScreen</see>s</returns>
        IReadOnlyList<IScreen> GetAllScreensForClassAndUser(ISession session, long classId);

        /// <summary>
        /// Retrieve all screens the given user has permission to view
        /// </summary>
        /// <param name="dataSourceName">The data source name.</param>
        /// <param name="user">The user.</param>
        /// <returns>A generic <see cref="IReadOnlyList{T}">IReadOnlyList</see> of <see cref="IScreen">IScreen</see>s</returns>
        IReadOnlyList<IScreen> GetAllScreensForUser(string dataSourceName, IUser user);

        /// <summary>
        /// Return the default screen for the given class, or null if not found.
        /// </summary>
        IScreen GetDefaultClassScreen(string dataSourceName, long classId);

        /// <summary>
        /// Returns the view items on the screen, using the session for access.
        /// </summary>
        ICoreObjectList<IViewItem> GetViewItemsForScreen(ISession session, long screenId);

        /// <summary>
        /// Takes an explicit data source and user instead of a session.
        /// </summary>
        ICoreObjectList<IViewItem> GetViewItemsForScreen(string dataSourceName, IUser user, long screenId);

        /// <summary>
        /// Returns a single view item on the screen by its ID.
        /// </summary>
        IViewItem GetViewItemByIDForScreen(ISession session, long screenId, long viewItemId);

        /// <summary>
        /// Return all Components with the specified types that belong to a Screen.
        /// </summary>
        /// <param name="dataSourceName">The data source name.</param>
        /// <param name="screenId">The screen identifier.</param>
        /// <param name="componentTypes">A parameter specifying the desired ComponentTypes.</param>
        /// <param name="includeStyles"><see langword="true"/> to include inline styles; <see langword="false"/> to not include inline styles.</param>
        /// <returns>A generic <see cref="IReadOnlyList{T}">IReadOnlyList</see> of <see cref="IComponent">IComponent</see>s</returns>
        IReadOnlyList<IComponent> GetComponentsByTypeForScreen(string dataSourceName, long screenId, IEnumerable<ComponentType> componentTypes, bool includeStyles = true);


        /// <summary>
        /// Return all Views associated with a Screen.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="screenId">The screen identifier.</param>
        /// <returns>A generic <see cref="IReadOnlyList{T}">IReadOnlyList</see> of <see cref="IView">IView</see>s</returns>
        IReadOnlyList<IView> GetViewsForScreen(ISession session, long screenId);

        /// <summary>
        /// Return the Views of a Screen that the user may access.
        /// </summary>
        IReadOnlyList<IView> GetViewsForScreen(string dataSourceName, IUser user, long screenId);

        /// <summary>
        /// Returns the view with the given ID.
        /// </summary>
        IView ViewFromID(ISession session, long viewId);

        /// <summary>
        /// Returns the view items in the view.
        /// </summary>
        ICoreObjectList<IViewItem> GetViewItemsForView(ISession session, IView view);

        /// <summary>
        /// Gets the <see cref="ITemplate"/> assigned as the Content Template on an <see cref="ITemplatedComponent"/> component.
        /// </summary>
        /// <param name="session">A valid WorkView session.</param>
        /// <param name="component">The component to retrieve the template from.</param>
        /// <returns>An <see cref="ITemplate"/> that matches the GUID in the <see cref="ITemplatedComponent.ContentTemplateUUID"/> property,
        /// or null if no template is found.</returns>
        ITemplate GetComponentTemplate(ISession session, ITemplatedComponent component);
        /// <summary>
        /// Gets the <see cref="ITemplate"/> assigned as the Content Template on an <see cref="ITemplatedComponent"/> component.
        /// </summary>
        /// <param name="dataSourceName">The currently attached WorkView database.</param>
        /// <param name="user">User associated with Components.</param>
        /// <param name="component">The component to retrieve the template from.</param>
        /// <returns>An <see cref="ITemplate"/> that matches the GUID in the <see cref="ITemplatedComponent.ContentTemplateUUID"/> property,
        /// or null if no template is found.</returns>
        ITemplate GetComponentTemplate(string dataSourceName, IUser user, ITemplatedComponent component);

        /// <summary>
        /// Gets a sequence of <see cref="IComponent"/> based on primary Component ID.
        /// </summary>
        /// <param name="dataSourceName">The currently attached WorkView database.</param>
        /// <param name="primaryComponentId">The identifier of the primary component whose sub components will be fetched.</param>
        /// <param name="includeStyles"><see langword="true"/> to include inline styles; <see langword="false"/> to not include inline styles.</param>
        /// <returns>A generic sequence that contains all of the <see cref="IComponent"/> in the component sub group.</returns>
        IReadOnlyList<IComponent> GetComponentsByPrimaryComponentID(string dataSourceName, long primaryComponentId, bool includeStyles = true);

        /// <summary>
        /// Gets a sequence of <see cref="IComponent"/> based on template UUID.
        /// </summary>
        /// <param name="dataSourceName">The currently attached WorkView database.</param>
        /// <param name="contentTemplateUUID">The UUID of the template.</param>
        /// <param name="componentTypes">A sequence with the desired <see cref="ComponentType"/>s that should be returned. Pass an empty sequence or <see langword="null"/> to retrieve all types.</param>
        /// <param name="includeStyles"><see langword="true"/> to include inline styles; <see langword="false"/> to not include inline styles.</param>
        /// <returns>A generic sequence that contains all of the <see cref="IComponent"/> in the template.</returns>
        IReadOnlyList<IComponent> GetTemplateContentsByComponentType(string dataSourceName, Guid contentTemplateUUID, IEnumerable<ComponentType> componentTypes, bool includeStyles = true);

        /// <summary>
        /// Retrieves all view item aliases for transient columns on a screen.
        /// </summary>
        /// <param name="session">The session with user permissions</param>
        List<string> GetTransientAliasListForScreen(ISession session, long screenId);

        /// <summary>
        /// Builds the API script text for one component, using the rule builder resolver.
        /// </summary>
        string GetAPIScriptForComponent(string dataSourceName, long componentId, IRuleBuilderResolver ruleBuilderResolver);

        /// <summary>
        /// Builds the API script text for a primary component, using the rule builder resolver.
        /// </summary>
        string GetAPIScriptForPrimaryComponent(string dataSourceName, long primaryComponentId,
            IRuleBuilderResolver ruleBuilderResolver);

        /// <summary>
        /// Creates a sequence of resolved templates in the given screen. These templates represent all templates
        /// whose pages are contained in this screen, where all components contained in the template have been resolved.
        /// </summary>
        /// <returns>An <see cref="IEnumerable{T}">IEnumerable</see>, where T is <see cref="ITemplate">ITemplate</see>.</returns>
        IEnumerable<ITemplate> GetTemplatesForScreen(string dataSourceName, IUser user, IScreen screen);

        /// <summary>
        /// The returned template info can answer repeated lookups without another call here.
        /// </summary>
        ITemplateInfo GetReferencedItemsInTemplates(string dataSourceName);
    }
}

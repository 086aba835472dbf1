/*
 * Describes a screen component through read-only display, help, behavior and flag values. Every
 * member is a getter, so callers can inspect a screen but not change it through this interface.
 */
using System;

namespace Meldanix.WorkView
{
    /// <summary>
    /// Lists IStyledComponent and the other bases even though ITemplatedComponent already inherits
    /// them, so IScreen and IView share the same base set.
    /// </summary>
    public interface IScreen : IComponent, ICoreObjectIndexedById, IDataSourceContainer, ITemplatedComponent, IStyledComponent
    {
        string DisplayName { get; }
        string DisplayNameLocalized { get; }
        string HelpText { get; }
        string HelpTextLocalized { get; }
        ComponentScreenBehaviors Behaviors { get; }
        bool IsShowCreationInformation { get; }
        bool IsShowRealNameVsUserName { get; }
        bool IsShowDocumentCount { get; }
        bool AllowUpload { get; }
        bool AllowGenerateEmail { get; }
        bool AllowGenerateHyperLink { get; }
        bool AllowGeneratePrint { get; }
        bool IsDefault { get; }
        bool HasTemplate { get; }
        bool ShowNotificationOptions { get; }
        bool ShowDocumentsButton { get; }
        bool ShowFormsButton { get; }
        bool ShowComposeButton { get; }
        bool ShowDiscussionOptions { get; }
        bool ShowRibbon { get; }
        ScreenFlags Flags { get; }
    }
}

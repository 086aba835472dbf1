using Meldanix.OnBaseApps.Attributes;

namespace Meldanix.OnBaseApps.Enumerations
{
    /// <summary>
    /// Defines the implementation of an <see cref="Controls.IActionConfiguration"/>.
    /// </summary>
    public enum ActionType
    {
        /// <summary>
        /// Redirects the user to the Unity Form web workflow application with the configured parameters.
        /// </summary>
        [EnumStringValue("create-unity-form")]
        CreateUnityForm,

        /// <summary>
        /// Displays a toast notification to the user.
        /// </summary>
        [EnumStringValue("display-toast")]
        DisplayToast,

        /// <summary>
        /// Navigates the user to the source component with the configured parameters.
        /// </summary>
        [EnumStringValue("navigate-to-source")]
        NavigateToSource,

        /// <summary>
        /// Opens a url for a designated aspx (called a component implementation).
        /// </summary>
        [EnumStringValue("open-url")]
        OpenUrl,

        /// <summary>
        /// Redirects the user to the document upload page with the configured parameters.
        /// </summary>
        [EnumStringValue("upload-document")]
        UploadDocument
    }
}

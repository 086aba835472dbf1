namespace Meldanix.Common.Forms
{
    /// <summary>How a form writer writes a form instance out (as HTML, static HTML or an image).</summary>
    public class FormWriterSettings
    {
        /// <summary>Whether the form is written with its fields not editable.</summary>
        public bool ReadOnly { get; set; }

        /// <summary>Whether the template's visual security (hidden or read-only controls by user group) is not applied.</summary>
        public bool IgnoreTemplateVisualSecurity { get; set; }

        /// <summary>Whether the written form offers no submit.</summary>
        public bool SupressSubmit { get; set; }

        /// <summary>The root address of the HTTP service the written form's links point at, ending with a slash.</summary>
        public string HttpServiceRoot { get; set; }

        /// <summary>The address the written form reads its static resources (scripts, styles) from.</summary>
        public string StaticResourcePath { get; set; }

        /// <summary>The address of the form's own resources, ending with the "resourceid=" query key the resource's ID follows.</summary>
        public string DynamicResourcePath { get; set; }

        /// <summary>The repository the form's own resources are read from.</summary>
        public IUnityFormRepository ResourceProvider { get; set; }
    }
}

using System.ComponentModel;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML
{
    /// <summary>
    /// The values the HTML controls write into their markup. A DefaultValue holds the text a
    /// member renders as, where its name alone does not give it.
    /// </summary>
    public static class HTMLEnumerations
    {
        /// <summary>
        /// Document type declarations; the DefaultValue is the complete declaration.
        /// </summary>
        public enum DOCTYPES
        {
            [DefaultValue("<!DOCTYPE html>")]
            HTML_5
        }

        /// <summary>
        /// Input types, rendered as the lower-case name.
        /// </summary>
        public enum InputType
        {
            Text,
            Checkbox
        }

        /// <summary>
        /// MIME types: a link renders the name with '_' as '/', a script renders the DefaultValue.
        /// </summary>
        public enum MIMETypes
        {
            [DefaultValue("text/css")]
            Text_CSS,

            [DefaultValue("text/javascript")]
            Text_JavaScript
        }

        /// <summary>
        /// Meta tag http-equiv values.
        /// </summary>
        public enum MetaHttpEquiv
        {
            [DefaultValue("Content-Type")]
            Content_Type,

            [DefaultValue("X-UA-Compatible")]
            X_UA_Compatible
        }

        /// <summary>
        /// Meta tag names; Custom takes the name from the meta tag's NameCustom.
        /// </summary>
        public enum MetaNames
        {
            [DefaultValue("author")]
            Author,

            Custom
        }

        /// <summary>
        /// Link relationships, rendered as the lower-case name.
        /// </summary>
        public enum Relationship
        {
            STYLESHEET
        }

        /// <summary>
        /// Text direction of an element.
        /// </summary>
        public enum RenderDirection
        {
        }

        /// <summary>
        /// IFrame sandbox tokens, rendered lower-case with '_' as '-'; an entry of 0 ends the list.
        /// </summary>
        public enum Sandbox
        {
            None = 0
        }
    }
}

namespace Meldanix.Common.Forms
{
    public class FormWriterFactory
    {
        /// <summary>
        /// What a form is written as: an image of the form, or static HTML.
        /// </summary>
        public enum WriterMode
        {
            IMAGE,
            STATIC,
            ImageWriter,
            StaticFormHtml
        }
    }
}

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView
{
    using System.Collections.Generic;
    using Meldanix;

    /// <summary>
    /// Validates metadata templates containing tags.
    /// </summary>
    public class WVTemplateValidation
    {
        private string _template;

        private bool _populateTemplate;

        /// <summary>
        /// Gets or sets string "Template".
        /// </summary>
        public string Template
        {
            get => _template;
            set => _template = value;
        }

        /// <summary>
        /// Gets or sets a value indicating whether "template" should be populated.
        /// </summary>
        public bool PopulateTemplate
        {
            get => _populateTemplate;
            set => _populateTemplate = value;
        }

        /// <summary>
        /// Validate "template" to dictate whether Template should be populated.
        /// </summary>
        /// <param name="template">String "Template" to validate.</param>
        /// <param name="addvalues">Whether the Template should be validated.</param>
        /// <param name="templateText">Template text if Template was validated.</param>
        /// <returns>Boolean for whether metadata template data can be created.</returns>
        public bool ValidateTemplate(string template, bool addvalues, out string templateText)
        {
            // The field is reset on every call, so the Template property reflects only the most
            // recent validation.
            _template = template;
            templateText = _template;
            // An empty template gives false with the original text, which is the same result as a
            // template that has valid tags.
            if (StringUtils.IsNullOrEmpty(template))
            {
                return false;
            }

            List<string> validatedMetadata = new List<string>();
            // Each pass drops everything up to and including the first ">>", so the loop ends once
            // either marker no longer appears in what remains.
            while (template.Contains("<<") && template.Contains(">>"))
            {
                int startPoint = 0;
                int endPoint = 0;
                int newStartPoint = 0;
                startPoint = template.IndexOf("<<");
                endPoint = template.IndexOf(">>");
                // The search starts at startPoint, so it finds that same "<<" again and
                // newStartPoint always equals startPoint here.
                newStartPoint = template.Substring(startPoint, template.Length - startPoint).IndexOf("<<");
                if (newStartPoint != -1)
                {
                    newStartPoint = newStartPoint + startPoint;
                    if (newStartPoint < endPoint)
                    {
                        startPoint = newStartPoint;
                    }
                }

                // A ">>" before any "<<", as in "a>>b<<c>>", is discarded and the scan moves on
                // past it.
                if (startPoint < endPoint)
                {
                    // Metadata template is good
                    string validTag = template.Substring(startPoint, endPoint - startPoint);
                    validatedMetadata.Add(validTag);
                    // Holds the text from the last valid ">>" onward, markers included:
                    // "x<<Name>>y" leaves ">>y".
                    _template = template.Substring(endPoint, template.Length - endPoint);
                    template = template.Substring(endPoint + 2, template.Length - endPoint - 2);
                }
                else
                {
                    // Metadata template is invalid
                    template = template.Substring(endPoint + 2, template.Length - endPoint - 2);
                }
            }

            // Returns true only when there is text with no valid tag; then templateText is the
            // input as given.
            if (validatedMetadata.Count == 0)
            {
                // All tags were invalid or the template didn't contain any tags
                return true;
            }

            // When a valid tag exists, templateText is the remainder after the last valid tag, not
            // the whole template.
            templateText = _template;
            return false;
        }
    }
}

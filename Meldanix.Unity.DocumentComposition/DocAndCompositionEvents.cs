using System;
using System.Xml;
namespace Meldanix.Unity.DocumentComposition
{
    /// <summary> Information about an invocation of a document composition template script. </summary>
    public class DocCompTemplateEventArgs : EventArgs
    {
        /// <summary> <see cref="Document" /> in the composition request.</summary>
        public Document Document { get; }
        /// <summary> <see cref="DocumentTemplate" /> that is being executed for the composition request.</summary>
        public DocumentTemplate DocumentTemplate { get; }
        /// <summary> <see cref="PlaceholderList" /> that contains any placeholders found in the template.</summary>
        public PlaceholderList Placeholders { get; }
        /// <summary> Holds the results of the document composition template script, such as updated placeholders.</summary>
        public DocCompTemplateEventResults Results { get; }
        /// <summary> <see cref="WorkView.Object" /> in the composition request.</summary>
        public WorkView.Object WorkViewObject { get; }
        /// <summary> XML fragment containing user input sent in the composition request.</summary>
        public XmlDocument Xml { get; }

        /// <summary>
        /// Every placeholder is stamped with the run's Guid so that a lazily read Value can be
        /// fetched for this run.
        /// </summary>
        internal DocCompTemplateEventArgs(DocumentTemplate template, PlaceholderList placeholders, Document doc,
                                          WorkView.Object workviewObject, XmlDocument xml, Guid guid)
        {
            DocumentTemplate = template;
            Placeholders = placeholders;
            Document = doc;
            WorkViewObject = workviewObject;
            Xml = xml;
            Results = new DocCompTemplateEventResults();
            // A null placeholder list throws here.
            foreach (var placeholder in Placeholders)
            {
                placeholder.Guid = guid;
            }
        }
    }
    /// <summary> Holds the results of the document composition script, such as placeholder changes. </summary>
    public sealed class DocCompTemplateEventResults
    {
        internal PlaceholderList UpdatedPlaceholders { get; } = new PlaceholderList();

        internal DocCompTemplateEventResults()
        {
        }
        /// <summary> Method to set a new value for one of the document template placeholders. </summary>
        /// <param name="placeholder">The<see cref="Placeholder" /> object.</param>
        /// <param name="value">The new replacement string.</param>
        public void SetPlaceholderValue(Placeholder placeholder, string value)
        {
            // Placeholders are matched by ID. Setting the same placeholder again overwrites the
            // earlier value instead of adding an entry.
            if (placeholder == null)
            {
                throw ArgumentExceptions.ObjectNull("placeholder");
            }
            var updatedPlaceholder = UpdatedPlaceholders.Find(ph => ph.ID == placeholder.ID);
            if (updatedPlaceholder == null)
            {
                // A copy is stored, so the caller's placeholder stays unchanged and the Guid is
                // carried over for later lookups.
                updatedPlaceholder = new Placeholder(placeholder.Application, placeholder.ID, placeholder.Name, value, placeholder.Guid);
                UpdatedPlaceholders.Add(updatedPlaceholder);
            }
            else
            {
                updatedPlaceholder.Value = value;
            }
        }
    }
}

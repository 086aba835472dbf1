using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Meldanix.Common.Core.Html;

namespace Meldanix.Common.Forms
{
    /// <summary>
    /// Writes a form instance as an HTML page that a browser runs: the scripts of the page, the
    /// template secured for the context's user inside the form element, and a script that gives
    /// every field the user may see its value from the instance.
    /// </summary>
    public class HtmlView
    {
        protected HtmlView(FormContext context)
        {
            Context = context;
        }

        public FormContext Context { get; private set; }

        /// <summary>The translation the view writes the form in; null for the template's own language.</summary>
        protected ITranslation Translation { get; private set; }

        public static HtmlView CreateView(FormContext context)
        {
            ValidateContext(context);

            var view = new HtmlView(context);
            view.Initialize(null);
            return view;
        }

        /// <summary>
        /// Throws when the context cannot be written: it needs the instance (its form and data) and
        /// the secured template.
        /// </summary>
        protected static void ValidateContext(FormContext context)
        {
            Guard.VerifyArgumentNotNull(context, nameof(context));
            Guard.VerifyArgumentNotNull(context.Instance, "context.Instance");
            Guard.VerifyArgumentNotNull(context.Instance.Form, "context.Instance.Form");
            Guard.VerifyArgumentNotNull(context.SecuredTemplate, "context.SecuredTemplate");
        }

        protected void Initialize(ITranslation translation)
        {
            Translation = translation;
        }

        /// <summary>The page as UTF-8 bytes (no byte order mark).</summary>
        public byte[] ViewToByteArray(FormWriterSettings settings)
        {
            using (var stream = new MemoryStream())
            {
                using (var writer = new StreamWriter(stream, new UTF8Encoding(false)))
                {
                    Render(writer, settings);
                }
                return stream.ToArray();
            }
        }

        public void Render(TextWriter writer, FormWriterSettings settings)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));
            Guard.VerifyArgumentNotNull(settings, nameof(settings));

            writer.WriteLine("<!DOCTYPE html>");
            writer.WriteLine("<html>");
            writer.WriteLine("<head>");
            writer.WriteLine("<meta charset=\"utf-8\" />");
            foreach (HtmlResource resource in GetScriptResources())
            {
                writer.WriteLine("<script type=\"text/javascript\" src=\"" + HtmlUtility.HtmlEncode(GetResourceUrl(settings, resource)) + "\"></script>");
            }
            writer.WriteLine("</head>");
            writer.WriteLine("<body>");
            WriteForm(writer, settings);
            WriteInitializationScript(writer, settings);
            writer.WriteLine("</body>");
            writer.WriteLine("</html>");
        }

        /// <summary>The scripts the page loads, in order; a view adds its own after the base ones.</summary>
        protected virtual IEnumerable<HtmlResource> GetScriptResources()
        {
            return new List<HtmlResource>();
        }

        /// <summary>Where the page loads a resource from: the settings' static resource path followed by its identifier.</summary>
        protected virtual string GetResourceUrl(FormWriterSettings settings, HtmlResource resource)
        {
            return settings.StaticResourcePath + Uri.EscapeDataString(resource.Identifier);
        }

        /// <summary>
        /// The form element: "unityformelement" for a Unity form, "imageformelement" for an image
        /// form (a list of pages), holding the secured template's markup.
        /// </summary>
        protected virtual void WriteForm(TextWriter writer, FormWriterSettings settings)
        {
            UnityForm form = Context.Instance.Form;
            writer.Write("<form class=\"form " + (form.Type == FormType.ImageForm ? "imageformelement" : "unityformelement") + "\"");
            writer.Write(" data-formid=\"" + form.ID.ToString(CultureInfo.InvariantCulture) + "\"");
            writer.Write(" data-revision=\"" + form.RevisionNum.ToString(CultureInfo.InvariantCulture) + "\"");
            writer.Write(" data-readonly=\"" + settings.ReadOnly.ToString().ToLowerInvariant() + "\"");
            writer.Write(" data-suppresssubmit=\"" + settings.SupressSubmit.ToString().ToLowerInvariant() + "\"");
            writer.Write(" data-httpserviceroot=\"" + HtmlUtility.HtmlEncode(settings.HttpServiceRoot) + "\"");
            writer.Write(" data-dynamicresourcepath=\"" + HtmlUtility.HtmlEncode(settings.DynamicResourcePath) + "\"");
            writer.WriteLine(">");
            WriteTemplate(writer, settings);
            writer.WriteLine("</form>");
        }

        protected virtual void WriteTemplate(TextWriter writer, FormWriterSettings settings)
        {
            writer.WriteLine(Context.SecuredTemplate.Html);
        }

        /// <summary>
        /// One statement a field the user may see (every field when the settings ignore the
        /// template's visual security), then the items of every repeater.
        /// </summary>
        protected virtual void WriteInitializationScript(TextWriter writer, FormWriterSettings settings)
        {
            writer.WriteLine("<script type=\"text/javascript\">");
            writer.WriteLine("var repeaterItem, addedRepeaterField;");
            foreach (FormField field in Context.Instance.Form.Fields)
            {
                if (IsFieldWritten(settings, field))
                {
                    WriteFieldInitializationJavascript(writer, settings, field);
                    writer.WriteLine(";");
                }
            }
            foreach (RepeaterFormField repeater in Context.Instance.Form.Repeaters)
            {
                long repeaterItemKey;
                IEnumerable<RepeaterItem> repeaterItems;
                if (!IsFieldWritten(settings, repeater) ||
                    !Context.Instance.DataAdapter.TryGetRepeaterItems(repeater, out repeaterItemKey, out repeaterItems) ||
                    repeaterItems == null)
                {
                    continue;
                }
                foreach (RepeaterItem repeaterItem in repeaterItems)
                {
                    writer.WriteLine("repeaterItem = Repeater.addItem('" + HtmlUtility.EscapeStringForJavascript(repeater.ID) + "', '" +
                        HtmlUtility.EscapeStringForJavascript(repeaterItem.Key) + "');");
                    foreach (RepeaterFieldValue fieldValue in repeaterItem.Values)
                    {
                        WriteRepeaterFieldValueInitialization(writer, false, repeaterItem, fieldValue);
                    }
                }
            }
            writer.WriteLine("</script>");
        }

        /// <summary>
        /// The expression that initializes the field with its stored value (its default when the
        /// instance holds none): Field.initialize('id', 'value' or null, readOnly).
        /// </summary>
        protected virtual void WriteFieldInitializationJavascript(TextWriter writer, FormWriterSettings settings, FormField field)
        {
            FieldValue value = GetFieldValue(field);
            writer.Write("Field.initialize('" + HtmlUtility.EscapeStringForJavascript(field.ID) + "', " +
                ((value != null) ? "'" + HtmlUtility.EscapeStringForJavascript(value.GetNormalizedString(ValueFormat.UnityFormStorageFormat)) + "'" : "null") +
                ", " + settings.ReadOnly.ToString().ToLowerInvariant() + ")");
        }

        /// <summary>The statement that sets one value of a repeater item: repeaterItem.setFieldValue('id', 'value' or null, modified).</summary>
        protected virtual void WriteRepeaterFieldValueInitialization(TextWriter writer, bool modified, RepeaterItem repeaterItem, RepeaterFieldValue fieldValue)
        {
            writer.WriteLine("repeaterItem.setFieldValue('" + HtmlUtility.EscapeStringForJavascript(fieldValue.Field.ID) + "', " +
                ((fieldValue.Value != null)
                    ? "'" + HtmlUtility.EscapeStringForJavascript(fieldValue.Value.GetNormalizedString(ValueFormat.UnityFormStorageFormat)) + "'"
                    : "null") +
                ", " + modified.ToString(CultureInfo.InvariantCulture).ToLowerInvariant() + ");");
        }

        protected bool IsFieldWritten(FormWriterSettings settings, FormFieldBase field)
        {
            return settings.IgnoreTemplateVisualSecurity || Context.SecuredTemplate.VisibleFields.ContainsFieldWithID(field.ID);
        }

        /// <summary>The field's value in the instance; its default value when the instance holds none.</summary>
        protected FieldValue GetFieldValue(FormField field)
        {
            FieldValue value;
            if (Context.Instance.DataAdapter != null && Context.Instance.DataAdapter.TryGetValue(field, out value))
            {
                return value;
            }
            return field.DefaultValue;
        }
    }
}

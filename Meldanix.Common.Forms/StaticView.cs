/*
 * Writes a form instance as script-free HTML. The script resource list and the initialization
 * script are both empty. WriteTemplate parses the secured template, puts each written field's
 * stored-format value into the element whose id is the field's ID, and saves the markup.
 * CreateView validates the context, builds the view and calls Initialize before returning it.
 * SetElementValue picks where a value goes by element kind, and the read-only setting disables
 * only inputs, textareas and selects.
 */
using System;
using System.Collections.Generic;
using System.IO;
using HtmlAgilityPack;

namespace Meldanix.Common.Forms
{
    /// <summary>
    /// Writes a form instance as static HTML: no scripts run, so the values of the fields the
    /// user may see are written into the template's markup, into the element whose id is the
    /// field's ID.
    /// </summary>
    public class StaticView : HtmlView
    {
        /// <summary>
        /// Protected, so views come from CreateView, which validates the context and initializes
        /// the view first.
        /// </summary>
        protected StaticView(FormContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Declared with new to hide the base CreateView, so calling it through StaticView returns
        /// a StaticView.
        /// </summary>
        public static new StaticView CreateView(FormContext context)
        {
            ValidateContext(context);

            var view = new StaticView(context);
            view.Initialize(null);
            return view;
        }

        /// <summary>
        /// An empty list, so the written page references no scripts.
        /// </summary>
        protected override IEnumerable<Meldanix.Common.Core.Html.HtmlResource> GetScriptResources()
        {
            return new List<Meldanix.Common.Core.Html.HtmlResource>();
        }

        protected override void WriteTemplate(TextWriter writer, FormWriterSettings settings)
        {
            var document = new HtmlDocument();
            // A null template HTML loads as an empty document, so no field element is found and an
            // empty document is saved.
            document.LoadHtml(Context.SecuredTemplate.Html ?? string.Empty);
            foreach (FormField field in Context.Instance.Form.Fields)
            {
                HtmlNode element = document.GetElementbyId(field.ID);
                // Fields with no element of that id in the template, or that the settings leave
                // unwritten, are skipped and keep the template's markup.
                if (element == null || !IsFieldWritten(settings, field))
                {
                    continue;
                }
                FieldValue value = GetFieldValue(field);
                // The value is written in the storage format, not a display format; a null value
                // writes empty text, which clears what the template held.
                string text = value != null ? value.GetNormalizedString(ValueFormat.UnityFormStorageFormat) : string.Empty;
                SetElementValue(element, text, settings.ReadOnly);
            }
            document.Save(writer);
            // The trailing line break follows the saved markup.
            writer.WriteLine();
        }

        /// <summary>
        /// Left empty so the static page gets no initialization script.
        /// </summary>
        protected override void WriteInitializationScript(TextWriter writer, FormWriterSettings settings)
        {
        }

        private static void SetElementValue(HtmlNode element, string text, bool readOnly)
        {
            // The element name is lowered first, so INPUT and input take the same branch.
            switch (element.Name.ToLowerInvariant())
            {
                case "input":
                    // An input with no type attribute is treated as a text input.
                    string type = element.GetAttributeValue("type", "text").ToLowerInvariant();
                    if (type == "checkbox" || type == "radio")
                    {
                        bool isChecked;
                        // Only text that parses as a boolean true checks the box: "True" checks
                        // it, while "1", "" or "false" remove any checked attribute already in the
                        // template.
                        if (bool.TryParse(text, out isChecked) && isChecked)
                        {
                            element.SetAttributeValue("checked", "checked");
                        }
                        else
                        {
                            element.Attributes.Remove("checked");
                        }
                    }
                    else
                    {
                        element.SetAttributeValue("value", text);
                    }
                    break;
                case "textarea":
                    // Entitized so the value shows as text rather than being parsed as markup.
                    element.InnerHtml = HtmlEntity.Entitize(text);
                    break;
                case "select":
                    // Only option elements directly under the select are matched, not options
                    // inside an optgroup. An option's value is its value attribute, or its inner
                    // text when it has none. The match is ordinal, so "Yes" does not select an
                    // option "yes".
                    foreach (HtmlNode option in element.SelectNodes("option") ?? (IEnumerable<HtmlNode>)new HtmlNode[0])
                    {
                        if (string.Equals(option.GetAttributeValue("value", option.InnerText), text, StringComparison.Ordinal))
                        {
                            option.SetAttributeValue("selected", "selected");
                        }
                        else
                        {
                            option.Attributes.Remove("selected");
                        }
                    }
                    break;
                default:
                    // Other elements get the value as their content and return here, so they never
                    // reach the disabled step.
                    element.InnerHtml = HtmlEntity.Entitize(text);
                    return;
            }
            if (readOnly)
            {
                element.SetAttributeValue("disabled", "disabled");
            }
        }
    }
}

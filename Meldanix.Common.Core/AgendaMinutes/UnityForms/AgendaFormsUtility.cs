using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Forms;

namespace Meldanix.Common.Core.AgendaMinutes.UnityForms {
    public class AgendaFormsUtility {
        public static object ValidateAgendaItemForm(object arg1, object arg2) { throw new NotImplementedException(); }
        /// <summary>
        /// The agenda item field a form field is bound to, from the field's source parameter: the
        /// field type's name or number. An empty parameter binds no agenda field (None); one that
        /// names no field type is Unknown.
        /// </summary>
        public static AgendaItemFormFieldType GetAgendaItemFormFieldTypeFromFieldSourceParameter(object fieldSourceParameter)
        {
            string parameter = Convert.ToString(fieldSourceParameter, System.Globalization.CultureInfo.InvariantCulture);
            if (string.IsNullOrWhiteSpace(parameter))
            {
                return AgendaItemFormFieldType.None;
            }

            parameter = parameter.Trim();
            long number;
            if (long.TryParse(parameter, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out number))
            {
                return Enum.IsDefined(typeof(AgendaItemFormFieldType), (int)number)
                    ? (AgendaItemFormFieldType)number
                    : AgendaItemFormFieldType.Unknown;
            }

            AgendaItemFormFieldType fieldType;
            return Enum.TryParse(parameter, true, out fieldType) ? fieldType : AgendaItemFormFieldType.Unknown;
        }
        /// <summary>
        /// The field's value in the form instance as the user's culture shows it (dates in the
        /// culture's short formats); empty when the instance holds no value for it.
        /// </summary>
        public static string GetFormFieldValue(FormField field, FormInstance formInstance)
        {
            FieldValue value;
            if (field == null || formInstance == null || !formInstance.TryGetFieldValue(field, out value) || value == null)
            {
                return string.Empty;
            }
            return value.GetLocalizedString(ValueFormat.KeywordFormat);
        }

        /// <summary>
        /// The value of the first agenda field (a field of the external source) bound to the given
        /// agenda field type; empty when the form has none.
        /// </summary>
        public static string GetFieldValueOfAgendaFieldType(FormInstance formInstance, AgendaItemFormFieldType fieldType)
        {
            FormField field = formInstance.Form.Fields.FirstOrDefault(f => IsAgendaField(f)
                && GetAgendaItemFormFieldTypeFromFieldSourceParameter(f.FieldSourceParameter) == fieldType);
            return field == null ? string.Empty : GetFormFieldValue(field, formInstance);
        }

        /// <summary>
        /// The values of the named fields that are not agenda fields, by field ID; the first
        /// field with an ID is taken.
        /// </summary>
        public static Dictionary<string, string> GetFieldValuesForNonAgendaFieldTypes(FormInstance formInstance, IEnumerable<string> fieldIds)
        {
            var ids = new HashSet<string>(fieldIds ?? Enumerable.Empty<string>(), ControlBase.IDComparer);
            var values = new Dictionary<string, string>(ControlBase.IDComparer);
            foreach (FormField field in formInstance.Form.Fields)
            {
                if (field.ID != null && ids.Contains(field.ID) && !IsAgendaField(field) && !values.ContainsKey(field.ID))
                {
                    values.Add(field.ID, GetFormFieldValue(field, formInstance));
                }
            }
            return values;
        }

        /// <summary>A field whose value the agenda item holds: one of the external source.</summary>
        private static bool IsAgendaField(FormField field)
        {
            return field.FieldSource == (long)FieldSource.External;
        }
    }
}

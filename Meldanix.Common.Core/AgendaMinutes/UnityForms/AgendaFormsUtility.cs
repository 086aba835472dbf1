using System;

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
        public static object GetFormFieldValue(object arg1, object arg2) { throw new NotImplementedException(); }
        public static object GetFieldValueOfAgendaFieldType(object arg1, object arg2) { throw new NotImplementedException(); }
        public static object GetFieldValuesForNonAgendaFieldTypes(object arg1, object arg2) { throw new NotImplementedException(); }
    }
}

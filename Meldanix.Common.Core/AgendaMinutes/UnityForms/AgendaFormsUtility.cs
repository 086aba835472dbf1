using System;

namespace Meldanix.Common.Core.AgendaMinutes.UnityForms {
    public class AgendaFormsUtility {
        public static object ValidateAgendaItemForm(object arg1, object arg2) { throw new NotImplementedException(); }
        public static object GetAgendaItemFormFieldTypeFromFieldSourceParameter(object arg1) { throw new NotImplementedException(); }
        public static object GetFormFieldValue(object arg1, object arg2) { throw new NotImplementedException(); }
        public static object GetFieldValueOfAgendaFieldType(object arg1, object arg2) { throw new NotImplementedException(); }
        public static object GetFieldValuesForNonAgendaFieldTypes(object arg1, object arg2) { throw new NotImplementedException(); }
    }
}

using System.Collections.Generic;

namespace Meldanix.Common.Forms
{
    /// <summary>
    /// Checks a form instance update before it runs: instances of the source revision are moved
    /// to the destination revisions, so a field that both revisions hold must keep its data type.
    /// </summary>
    public static class FIUValidation
    {
        public static FIUValidationResult Validate(string dataSourceName, UnityForm source, IEnumerable<UnityForm> destinations)
        {
            var result = new FIUValidationResult();
            var sourceFields = new Dictionary<string, FormField>(ControlBase.IDComparer);
            foreach (FormField field in source.Fields)
            {
                sourceFields[field.ID] = field;
            }

            foreach (UnityForm destination in destinations)
            {
                foreach (FormField field in destination.Fields)
                {
                    FormField sourceField;
                    if (sourceFields.TryGetValue(field.ID, out sourceField) && sourceField.DataType != field.DataType)
                    {
                        result.Errors.Add(string.Format("Field '{0}' is of type {1} in revision {2} but of type {3} in revision {4}.",
                            field.ID, sourceField.DataType, source.RevisionNum, field.DataType, destination.RevisionNum));
                    }
                }
            }

            return result;
        }
    }
}

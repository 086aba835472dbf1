/*
 * Internal contract for Unity Form service calls: reading form instances, templates and visible
 * field lists, storing new forms, and applying field, repeater and nested table changes to a form.
 */
using System.Collections.Generic;

namespace Meldanix.Unity.UnityForm.Services
{
  internal interface IUnityFormServiceAccess
  {
    void ApplyUnityFormChanges(
      Form formInstance,
      FieldList fields,
      FormModifier.RepeaterChanges repeaterChanges,
      FormModifier.NestedTableChanges nestedTableChanges);

    /// <summary>
    /// Returns the template and also passes every field back through allFields.
    /// </summary>
    FormTemplate GetFormInstance(Revision revision, out FieldList allFields);

    FormTemplateList GetFormTemplatesByIds(ICollection<long> ids);

    FormTemplateList GetFormTemplates();

    /// <summary>
    /// Returns the visible field list as a string and passes the secure field names back through
    /// the out parameter.
    /// </summary>
    string GetVisibleFieldList(FormTemplate formTemplate, out string secureFieldNames);

    Document StoreNewUnityForm(StoreNewUnityFormProperties props);
  }
}

/*
 * Declares the kinds of form; HtmlView writes an ImageForm as imageformelement, every other kind
 * as unityformelement.
 */
namespace Meldanix.Common.Forms
{
    public enum FormType
    {
        UnityForm,
        UnityWorkflowStep,
        WorkflowUnityForm,
        ImageForm,
        InternetForm,
        BaseForm,
        LegacyFormsManagerForm,
        Item
    }
}

/*
 * Names of the Unity Form service methods, each formed as "UnityForm\" followed by the operation
 * name.
 */
namespace Meldanix.Unity.UnityForm.Services.MeldanixServices
{
  internal static partial class ServiceMethods
  {
    internal static class UnityForm
    {
      /// <summary>
      /// The @ verbatim prefix keeps the backslash literal, so each name holds one backslash
      /// instead of starting an escape sequence.
      /// </summary>
      public const string GetFormInstance = @"UnityForm\GetFormInstance";
      public const string GetFormTemplatesByIds = @"UnityForm\GetFormTemplatesByIds";
      public const string GetFormTemplates = @"UnityForm\GetFormTemplates";
      public const string GetVisibleFieldList = @"UnityForm\GetVisibleFieldList";
      public const string StoreUnityForm = @"UnityForm\StoreUnityForm";
      public const string UpdateUnityForm = @"UnityForm\UpdateUnityForm";
    }
  }
}

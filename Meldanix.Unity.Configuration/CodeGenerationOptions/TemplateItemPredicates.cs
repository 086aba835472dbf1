/*
 * A static predicate for list searches that picks out UnityPlaceholder items.
 */
namespace Meldanix.Unity.Configuration.CodeGenerationOptions
{
  public sealed class TemplateItemPredicates
  {
    #region Predicates for Find and Exist methods

    private TemplateItemPredicates()
    {
    }

    /// <summary>
    /// Compares exact runtime types, so only a UnityPlaceholder itself matches.
    /// </summary>
    public static bool IsUnityPlaceholder(TemplateItem templateItem)
    {
      return templateItem.GetType() == typeof(UnityPlaceholder);
    }

    #endregion
  }
}

/*
 * Collects the string keys for custom query element properties as constants, so each reader and
 * writer of that element uses one spelling of each key. Because they are const, each value is
 * inlined wherever it is used.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters
{
  internal static partial class ElementProperties
  {
    internal static class CustomQuery
    {
      public const string AllowTextSearch = "AllowTextSearch";
      public const string BinaryOperator = "BinaryOperator";
      public const string DateOptions = "DateOptions";
      public const string DefaultDateRangeEnd = "DefaultDateRangeEnd";
      public const string DefaultDateRangeStart = "DefaultDateRangeStart";
      public const string DocumentTypes = "DocumentTypes";
      public const string IconID = "IconID";
      /// <summary>
      /// This is the same text as CustomQueryConstraint.ID and the ID keys of other element
      /// classes; only the nesting class tells them apart.
      /// </summary>
      public const string ID = "ID";
      public const string Instructions = "Instructions";
      public const string KeywordDropDown = "KeywordDropDown";
      public const string KeywordTypes = "KeywordTypes";
      public const string Name = "Name";
      public const string QueryWarningLevel = "QueryWarningLevel";
      public const string SmallIconID = "SmallIconID";
      public const string SortByDocumentType = "SortByDocumentType";
      public const string SortOrder = "SortOrder";
      public const string Type = "Type";
      public const string UnaryOperator = "UnaryOperator";
      public const string UseKeywordEdit = "UseKeywordEdit";
      public const string UseOrForDuplicates = "UseOrForDuplicates";
      public const string WorkflowFilterOnly = "WorkflowFilterOnly";
    }
  }
}

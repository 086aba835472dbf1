namespace Meldanix.Workflow.Tasks;

/// <summary>
/// Where a property value is taken from; backed by long, and the numbers are kept stable.
/// </summary>
public enum SetPropertySourceType : long
{
  Unknown = 0,
  CurrentDocumentKeyword = 1,
  RelatedDocumentKeyword = 2,
  ConstantValue = 3,
  CurrentDateTime = 4,
  CurrentUserName = 5,
  FromEformField = 6,
  FromXPath = 7,
  WorkItemProperty = 8,
  CurrentUserGroupName = 9,
  CurrentEntityField = 10, // 0x000000000000000A
  RelatedEntityField = 11, // 0x000000000000000B
  CurrentUserEmail = 12, // 0x000000000000000C
  CurrentUserRoleName = 13, // 0x000000000000000D
  /// <summary>
  /// The names under which the task configuration reads the sources above; a keyword is read
  /// from the current document or, as KeywordPage, from a related one.
  /// </summary>
  Keyword = CurrentDocumentKeyword,
  KeywordPage = RelatedDocumentKeyword,
  EntityProperty = CurrentEntityField,
  // The entity set-property-value action's name of the entity field source.
  EntityValue = CurrentEntityField,
  eForm = FromEformField,
  XMLNode = FromXPath,
  AllKeywordValueInstances = 14,
  ConstantValueToAllWorkItemObjects = 15,
  DocByKeyword = 16,
  EFormField = 17,
  KeywordValue = 18,
  WorkItemPropertyToAllWorkItemObjects = 19,
  XPathValue = 20,
  CurrentDateTimeStamp = CurrentDateTime,
  CurrentUsername = CurrentUserName,
  FromConstant = ConstantValue,
  RelatedDocByKeyword = RelatedDocumentKeyword,
  // The property bag utilities' names of the sources above.
  None = Unknown,
  ObjectKeyword = CurrentDocumentKeyword,
  ObjectRelated = RelatedDocumentKeyword,
  ObjectProperty = WorkItemProperty,
  XPath = FromXPath,
  SessionCurrentTime = CurrentDateTime,
  SessionRealName = CurrentUserName,
  SessionUserEmailAddress = CurrentUserEmail,
  SessionUserGroups = CurrentUserGroupName,
  SessionUserRoles = CurrentUserRoleName,
  Constant = ConstantValue,
}

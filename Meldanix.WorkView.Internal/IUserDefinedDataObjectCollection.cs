namespace Meldanix.WorkView.Internal
{
  /// <summary>
  /// A user's list of user-defined data objects, as IMappedUserDefinitionDataObjectList holds it.
  /// </summary>
  internal interface IUserDefinedDataObjectCollection
  {
  }
}

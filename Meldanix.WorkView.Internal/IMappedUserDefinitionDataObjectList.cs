/*
 * Lets user-defined data object collections be added by user number.
 */
namespace Meldanix.WorkView.Internal
{
  internal interface IMappedUserDefinitionDataObjectList
  {
    void AddList(long userNum, IUserDefinedDataObjectCollection list);
  }
}

/*
 * Defines the contract for turning a string into an int hash.
 */
namespace BRARENEX.Interop.Utilities.Hashing
{
  public interface IStringHasher
  {
    int GetStringHashCode(string value);
  }
}

/*
 * Null-checked wrapper over the runtime's own string.GetHashCode, unlike the byte-based CRC
 * hasher.
 */
namespace BRARENEX.Interop.Utilities.Hashing
{
  sealed class SystemStringHasher : IStringHasher
  {
    public int GetStringHashCode(string value)
    {
      Utilities.Guard.VerifyArgumentNotNull(value, nameof(value));

      return value.GetHashCode();
    }
  }
}

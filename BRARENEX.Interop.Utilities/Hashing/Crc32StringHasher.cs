/*
 * Hashes the string's UTF-16 little-endian bytes with CRC-32 and reinterprets the bits as an int,
 * so results of 2^31 and above come out negative.
 */
using System.Text;

namespace BRARENEX.Interop.Utilities.Hashing
{
  public sealed class Crc32StringHasher : IStringHasher
  {
    public int GetStringHashCode(string value)
    {
      Utilities.Guard.VerifyArgumentNotNull(value, nameof(value));

      var builder = new Crc32HashBuilder();
      var data = Encoding.Unicode.GetBytes(value);
      builder.Update(data);
      return (int)builder.Finish();
    }
  }
}

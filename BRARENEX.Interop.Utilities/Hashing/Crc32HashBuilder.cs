/*
 * Computes a table-driven CRC-32 over byte arrays. A static constructor fills one 256-entry table
 * that all instances share. Update folds bytes into a running register that starts at all ones,
 * and Finish inverts it, so empty input gives 0.
 */
namespace BRARENEX.Interop.Utilities.Hashing
{
  internal sealed class Crc32HashBuilder
  {
    public const uint Polynomial  = 0xedb88320;
    public const uint CheckValue  = 0x2144df1c;
    public const uint InitialValue = 0xffffffff;

    private uint _value = InitialValue;
    
    private static uint[] _lookupTable;
    
    static Crc32HashBuilder()
    {
      generateTable(Polynomial);
    }

    public void Update(byte[] data)
    {      
      foreach (var element in data)
      {
        uint i = element ^ _value & 0xff;
        _value = _value >> 8 ^ _lookupTable[i];
      }
    }    

    public uint Finish()
    {
      return _value ^ InitialValue;
    }   

    private static void generateTable(uint polynomial)
    {
      _lookupTable = new uint[256];

      for (uint i = 0; i < 256; ++i)
      {
        var index = i;

        for (var j = 0; j < 8; j++)
        {           
          // Shifts right and XORs in the polynomial in reflected form. For example, i = 128
          // reaches 1 after seven shifts, and the eighth step yields the polynomial itself.
          index = (index & 1) == 1 ? index >> 1 ^ polynomial : index >> 1;
        }

        _lookupTable[i] = index;
      }
    }
  }
}

using System;
using System.Linq;

namespace FenteLor {

  /// <summary>
  /// The built-in default rows that database creation writes through <see cref="OnBaseDataBuilder"/>,
  /// beside <see cref="EDIData"/> and <see cref="FHIRData"/>: the key counters of
  /// <see cref="MaxNumKeysData"/>, one per <see cref="LegacyKeys"/> member; one row each of the
  /// system tables that the creation's post step and every session read (systemtable,
  /// systemtableex, licensetable); and the configurations that a sign-in reads (cryptography, to
  /// hash the password; access tokens, whose lifetimes then take the shortest the tokens allow).
  /// These rows hold their column defaults, except the licence table's database
  /// version, the schema's (as a transfer database's row has it), and systemtableex's 64-bit
  /// numbers flag, which the creation's post step clears for a 32-bit database. No product, serial
  /// or customer value and no licence fingerprint is written.
  /// </summary>
  internal sealed class SystemData {

    /// <summary>The systemtableex flags3 bit of 64-bit numbers.</summary>
    private const long Use64BitNumbersFlag = 512;

    internal void GetTableData(OnBaseDataBuilder dataBuilder) {
      dataBuilder.SetDefaultData(Enum.GetValues(typeof(LegacyKeys)).Cast<LegacyKeys>().Distinct().Select(MaxNumKeysData.Instance.GetMaxNumKeys).ToArray());
      dataBuilder.SetDefaultData(new systemtable());
      dataBuilder.SetDefaultData(new systemtableex { flags3 = Use64BitNumbersFlag });
      dataBuilder.SetDefaultData(new licensetable { dbversion = DatabaseSchema.MainVersion });
      dataBuilder.SetDefaultData(new cryptoconfig());
      dataBuilder.SetDefaultData(new coreaccesstokenconfig());
    }
  }
}

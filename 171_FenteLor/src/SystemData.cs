using System;
using System.Linq;

namespace FenteLor {

  /// <summary>
  /// The built-in default rows that database creation writes through <see cref="OnBaseDataBuilder"/>,
  /// beside <see cref="EDIData"/> and <see cref="FHIRData"/>: the key counters of
  /// <see cref="MaxNumKeysData"/>, one per <see cref="LegacyKeys"/> member. No file of the code gives
  /// the other rows, so it writes none.
  /// </summary>
  internal sealed class SystemData {

    internal void GetTableData(OnBaseDataBuilder dataBuilder) {
      dataBuilder.SetDefaultData(Enum.GetValues(typeof(LegacyKeys)).Cast<LegacyKeys>().Distinct().Select(MaxNumKeysData.Instance.GetMaxNumKeys).ToArray());
    }
  }
}

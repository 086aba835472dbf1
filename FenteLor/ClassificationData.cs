namespace FenteLor {

  /// <summary>
  /// The built-in default rows that database creation writes through <see cref="OnBaseDataBuilder"/>,
  /// beside <see cref="EDIData"/> and <see cref="FHIRData"/>. No file of the code gives these rows, so it
  /// writes none.
  /// </summary>
  internal sealed class ClassificationData {

    internal void GetTableData(OnBaseDataBuilder dataBuilder) {
    }
  }
}

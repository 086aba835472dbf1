namespace Meldanix.Data
{
   /// <summary>
   /// The kind of data stored in a database column.
   /// </summary>
   public enum DataType
   {
      /// <summary>
      /// No data type has been set.
      /// </summary>
      Undefined = 0,
      /// <summary>
      /// Whole number.
      /// </summary>
      Integer = 1,
      /// <summary>
      /// Variable length text.
      /// </summary>
      String = 2,
      /// <summary>
      /// Fixed length text.
      /// </summary>
      StringFixedLength = 3,
      /// <summary>
      /// Date and time including an offset.
      /// </summary>
      DateTimeOffset = 4,
      /// <summary>
      /// Date and time.
      /// </summary>
      DateTime = 5,
      /// <summary>
      /// Monetary amount.
      /// </summary>
      Currency = 6,
      /// <summary>
      /// Floating point number.
      /// </summary>
      FloatingPoint = 7,
      /// <summary>
      /// Numeric value with precision and scale.
      /// </summary>
      Numeric = 8,
      /// <summary>
      /// Decimal value.
      /// </summary>
      Decimal = 9,
      /// <summary>
      /// XML content.
      /// </summary>
      XML = 10,
      /// <summary>
      /// Date without a time.
      /// </summary>
      Date = 11,
      /// <summary>
      /// The data type is not known: the same value as <see cref="Undefined"/>.
      /// </summary>
      Unknown = Undefined,
   }
}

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
      // Other names that the table objects (part 171) and the legacy data access name the kinds
      // above by: each stands for the kind it is set to. The modifiers that the table objects
      // combine with a kind (Unsigned, Shared, UpperCase) add nothing to it.
      // Undefined
      None = Undefined,
      Null = Undefined,
      Shared = Undefined,
      UNKNOWN = Undefined,
      Unsigned = Undefined,
      UpperCase = Undefined,
      // Integer
      LGVC = Integer,
      LongVarchar = Integer,
      Real = Integer,
      AU4 = Integer,
      AutoIntNotNull = Integer,
      BigInt = Integer,
      BIGINT = Integer,
      Bigint = Integer,
      BigInteger = Integer,
      Comp = Integer,
      DATA_TYPE_INTEGER = Integer,
      DT_INTEGER = Integer,
      DTInteger = Integer,
      Fixed4 = Integer,
      I = Integer,
      Int = Integer,
      INT = Integer,
      Int32 = Integer,
      Int4 = Integer,
      Int64 = Integer,
      INT64 = Integer,
      Int_32bit = Integer,
      intcol = Integer,
      INTEGER = Integer,
      integer = Integer,
      Integer4 = Integer,
      INTEGER_4 = Integer,
      Integer_Integer = Integer,
      Integer_P = Integer,
      integer_type = Integer,
      IntegerDataType = Integer,
      IntegerNumber = Integer,
      integerType = Integer,
      IntegerType = Integer,
      IntKeyType = Integer,
      IntType = Integer,
      Key = Integer,
      kInteger = Integer,
      LARGE_INTEGER = Integer,
      Long = Integer,
      LONG = Integer,
      Longint = Integer,
      LongInt = Integer,
      LONGINT = Integer,
      LongInteger = Integer,
      LongType = Integer,
      NESTEDINTEGER = Integer,
      Num = Integer,
      num = Integer,
      Number = Integer,
      NUMBER = Integer,
      NumberInt32 = Integer,
      NumericInt = Integer,
      NumUint4 = Integer,
      OBINT = Integer,
      PrimaryKey = Integer,
      Serial = Integer,
      SHORTWORD = Integer,
      SIGNED_INT = Integer,
      SmallInt = Integer,
      TinyInt = Integer,
      TypeInteger = Integer,
      Unsigned4ByteInt = Integer,
      WIDE_INTEGER = Integer,
      // String
      ASCII = String,
      BUFFER = String,
      char_type = String,
      charcol = String,
      CHARLONG = String,
      CharLong = String,
      CLOB = String,
      kVarchar = String,
      LONGCHAR = String,
      Longchar = String,
      LongText = String,
      LONGVARCHAR = String,
      Longvarchar = String,
      LongVarChar = String,
      LVarchar = String,
      Memo = String,
      NVARCHAR = String,
      NullableString = String,
      NVarChar = String,
      OnBaseString = String,
      StringAny = String,
      StringCaseSensitive = String,
      StringVar = String,
      StringVariable = String,
      TextData = String,
      TypeVarchar = String,
      Utf16StringClob = String,
      Var = String,
      VAR_CHAR = String,
      Varchar = String,
      VARCHAR = String,
      Varchar_Char = String,
      varcharcol = String,
      VarcharMax = String,
      VarCharMax = String,
      VARCHARMAX = String,
      VarcharType = String,
      Variable = String,
      VARIABLE_LENGTH_STRING = String,
      VariableLengthString = String,
      VC = String,
      // StringFixedLength
      AnsiChar = StringFixedLength,
      AnsiString = StringFixedLength,
      BoundCharType = StringFixedLength,
      BoundedString = StringFixedLength,
      C = StringFixedLength,
      Char = StringFixedLength,
      CHAR = StringFixedLength,
      @char = StringFixedLength,
      Char_Nullable = StringFixedLength,
      Character = StringFixedLength,
      CHARACTER = StringFixedLength,
      CHARACTER_VAR = StringFixedLength,
      CharBinary = StringFixedLength,
      CharData = StringFixedLength,
      CharDataType = StringFixedLength,
      CharFixed = StringFixedLength,
      CharN = StringFixedLength,
      CharString = StringFixedLength,
      CharType = StringFixedLength,
      charType = StringFixedLength,
      CharVar = StringFixedLength,
      CharVarying = StringFixedLength,
      Clob = StringFixedLength,
      DATA_TYPE_CHAR = StringFixedLength,
      DT_CHAR = StringFixedLength,
      DTChar = StringFixedLength,
      Fixed = StringFixedLength,
      FIXED = StringFixedLength,
      FIXED_LENGTH_STRING = StringFixedLength,
      FixedLengthString = StringFixedLength,
      FixedLengthText = StringFixedLength,
      kChar = StringFixedLength,
      NChar = StringFixedLength,
      NCHAR = StringFixedLength,
      NCharVariable = StringFixedLength,
      NVarchar = StringFixedLength,
      OBCHAR = StringFixedLength,
      STR = StringFixedLength,
      STRING = StringFixedLength,
      StringAnsi = StringFixedLength,
      StringFixed = StringFixedLength,
      TEXT = StringFixedLength,
      TextChar = StringFixedLength,
      TypeChar = StringFixedLength,
      Utf16String = StringFixedLength,
      VarChar = StringFixedLength,
      varchar = StringFixedLength,
      VarCharBinary = StringFixedLength,
      VarCharN = StringFixedLength,
      VariableString = StringFixedLength,
      WChar = StringFixedLength,
      WideString = StringFixedLength,
      White = StringFixedLength,
      // DateTimeOffset
      DatePrecise = DateTimeOffset,
      DATETIME_OFFSET = DateTimeOffset,
      Datetimeoffset = DateTimeOffset,
      DateTimeTimeZone = DateTimeOffset,
      DateTimeTz = DateTimeOffset,
      DateTimeWithTimeZone = DateTimeOffset,
      Time = DateTimeOffset,
      // DateTime
      AbsTime = DateTime,
      D = DateTime,
      DATA_TYPE_DATETIME = DateTime,
      DATE = DateTime,
      DATE_TIME = DateTime,
      DateAndTime = DateTime,
      DateOnly = DateTime,
      DATETIME = DateTime,
      datetime = DateTime,
      Datetime = DateTime,
      DateTime2 = DateTime,
      DateTimeDataType = DateTime,
      DateTimeMin = DateTime,
      datetimeType = DateTime,
      dateTimeType = DateTime,
      DateTimeUtc = DateTime,
      DAY_TIME = DateTime,
      DTDateTime = DateTime,
      LDATE = DateTime,
      LegacyDateTime8N = DateTime,
      OBDATETIME = DateTime,
      SmallDateTime = DateTime,
      time = DateTime,
      TimeOfDay = DateTime,
      Timestamp = DateTime,
      TIMESTAMP = DateTime,
      TimeStamp = DateTime,
      TimestampDate = DateTime,
      TypeDateTime = DateTime,
      YMDDateTime = DateTime,
      // Currency
      ApproximateCurrency = Currency,
      CURRENCY = Currency,
      currency = Currency,
      currencyType = Currency,
      DECIMAL = Currency,
      Decimal3 = Currency,
      decimalNumber = Currency,
      Money = Currency,
      // FloatingPoint
      Double = FloatingPoint,
      DoublePrecision = FloatingPoint,
      Float = FloatingPoint,
      FLOAT = FloatingPoint,
      FloatingPointNumber = FloatingPoint,
      real = FloatingPoint,
      // Numeric
      Bool = Numeric,
      CurrencyEuro = Numeric,
      Decimal4 = Numeric,
      MonetaryAmount = Numeric,
      MONEY = Numeric,
      NumericString = Numeric,
      // Decimal
      Auto = Decimal,
      CurrencyFuture = Decimal,
      Decimal1 = Decimal,
      DecimalNumber = Decimal,
      Double2DP = Decimal,
      DT_DECIMAL = Decimal,
      NUMERIC = Decimal,
      // XML
      Blob = XML,
      Document = XML,
      Text = XML,
      VarDataLOB = XML,
      Xml = XML,
      XmlData = XML,
      // Date
      DATE_ONLY = Date,
      date_type = Date,
      DateTimeOld = Date,
      DateTimeZone = Date,
      QsDate = Date,
   }
}

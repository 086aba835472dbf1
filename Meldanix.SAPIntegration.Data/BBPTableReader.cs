namespace Meldanix.SAPIntegration.Data
{
  /// <summary>
  /// Reads SAP tables over RFC through BBP_RFC_READ_TABLE, for systems where RFC_READ_TABLE is not
  /// available (see BBPRfcReadTableCheck). The function takes the same parameters and tables as
  /// RFC_READ_TABLE, so the reading is TableReader's.
  /// </summary>
  class BBPTableReader : TableReader
  {
    public BBPTableReader( Common.Data.SAPDestination dest )
      : base( dest )
    {
    }

    public override void GenerateRequiredSAPObjects()
    {
      _bapiRfcFunction = _destination.Repository.CreateFunction( "BBP_RFC_READ_TABLE" );
    }
  }
}

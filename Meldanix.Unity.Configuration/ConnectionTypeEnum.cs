/*
 * Connection kinds, numbered from zero: Odbc 0, Sql 1, OleDb 2.
 */
namespace Meldanix.Unity.Configuration
{
  public enum ConnectionTypeEnum
  {
    Odbc = 0,
    Sql,
    OleDb
  }
}

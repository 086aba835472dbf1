/*
 * Wraps one spscthash row pairing a hash number with a hash string and a content type ID;
 * SpsConfig and SpsBlaqAction expose the same spscthashnum column as CtHashID.
 */
using System;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Applications.Sharepoint.Services
{
  public class SpsCtHash : DataObjectContainer<spscthash>
  {
    #region Properties
    public Int64 ID
    {
      get { return this.dataObject.spscthashnum; }
      set { this.dataObject.spscthashnum = value; }
    }
    public String Hash
    {
      get { return this.dataObject.spscthashvalue; }
      set { this.dataObject.spscthashvalue = value; }
    }
    public String ContentTypeID
    {
      get { return this.dataObject.spscontenttypeid; }
      set { this.dataObject.spscontenttypeid = value; }
    }
    #endregion
    #region Constructor
    public SpsCtHash()
      : base()
    {
    }
    #endregion
  }
}

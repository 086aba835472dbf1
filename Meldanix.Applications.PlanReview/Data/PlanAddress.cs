using System;
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Data.Legacy;
using static Meldanix.Data.Legacy.DataOperation;
using FenteLor;
using Meldanix.Types;
using Meldanix.Types.Emit;
using Meldanix.Types.Serialization;

namespace Meldanix.Applications.PlanReview.Data
{
  /// <summary>
  /// Class that represents a EPLAN_ADDRESS entry.
  /// </summary>
  /// 
  [ElementClass]
  public class PlanAddress
      : DataObjectContainer<eplanaddress>
  {
    /// <summary>
    /// The deserializer reads back the same eight fields the serializer writes; CreateDate and
    /// Flags are in neither, so they survive a round trip only as defaults.
    /// </summary>
    static private ElementDeserializer<PlanAddress> _planAddressDeserializer = ElementSerializerFactory.BuildDeserializer<PlanAddress>()
      .SetProperty("ID")
      .SetProperty("AddressNumber")
      .SetProperty("Address1")
      .SetProperty("Address2")
      .SetProperty("City")
      .SetProperty("State")
      .SetProperty("ZipCode")
      .SetProperty("Country")
      .CreateDeserializer();

    static private ElementSerializer<PlanAddress> _planAddressSerializer = ElementSerializerFactory.BuildSerializer<PlanAddress>()
      .AddProperty("ID")
      .AddProperty("AddressNumber")
      .AddProperty("Address1")
      .AddProperty("Address2")
      .AddProperty("City")
      .AddProperty("State")
      .AddProperty("ZipCode")
      .AddProperty("Country")
      .CreateSerializer();

    /// <summary>
    /// Null after the parameterless constructor; then the instance Add and Update do nothing.
    /// </summary>
    private Session _session = null;

    /// <summary>
    ///   Constructor
    /// </summary>
    /// 
    public PlanAddress()
    {
    }

    /// <summary>
    ///   Constructor.
    /// </summary>
    public PlanAddress(Session session)
    {
      // Sets every text field to an empty string so that new rows never hold null text.
      _session = session;
      // ID 0 marks an address that has not been saved yet.
      ID = 0;
      AddressNumber = string.Empty;
      Address1 = string.Empty;
      Address2 = string.Empty;
      City = string.Empty;
      Country = string.Empty;
      State = string.Empty;
      ZipCode = string.Empty;
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="eplanaddress">The eplanaddress table object with all ofthe address details</param>
    public PlanAddress(Session session, eplanaddress eplanaddress)
    {
      _session = session;
      dataObject = eplanaddress;
    }

    /// <summary>
    /// Constructor that sets all properties with the provided address except the ID
    /// which is set to 0.
    /// </summary>
    /// <param name="address">The address to copy</param>
    public PlanAddress(Session session, PlanAddress address)
    {
      _session = session;
      // ID is set before Copy, and Copy never touches ID, so the copy stays unsaved and does not
      // point at the source row.
      ID = 0;
      // CreateDate and Flags are not copied.
      this.Copy(address);
    }

    public static ElementSerializer<PlanAddress> Serializer
    {
      get { return _planAddressSerializer; }
    }

    public static ElementDeserializer<PlanAddress> Deserializer
    {
      get { return _planAddressDeserializer; }
    }

    /// <summary>
    /// Gets or sets the address ID.
    /// </summary>
    [ElementField]
    public long ID
    {
      get { return this.dataObject.epaddressnum; }
      set { this.dataObject.epaddressnum = value; }
    }

    /// <summary>
    /// Gets or sets the first line of the address.
    /// </summary>
    [ElementField]
    public string Address1
    {
      get { return this.dataObject.epaddress1; }
      set { this.dataObject.epaddress1 = value; }
    }

    /// <summary>
    /// Gets or sets the second line of the address.
    /// </summary>
    [ElementField]
    public string Address2
    {
      get { return this.dataObject.epaddress2; }
      set { this.dataObject.epaddress2 = value; }
    }

    /// <summary>
    /// Gets or sets the city the address is in.
    /// </summary>
    [ElementField]
    public string City
    {
      get { return this.dataObject.epcity; }
      set { this.dataObject.epcity = value; }
    }

    /// <summary>
    /// Gets or sets the state the address is in.
    /// </summary>
    [ElementField]
    public string State
    {
      get { return this.dataObject.epstate; }
      set { this.dataObject.epstate = value; }
    }

    /// <summary>
    /// Gets or sets the zip code for the address.
    /// </summary>
    [ElementField]
    public string ZipCode
    {
      get { return this.dataObject.epzipcode; }
      set { this.dataObject.epzipcode = value; }
    }

    /// <summary>
    /// Gets or sets the country.
    /// </summary>
    [ElementField]
    public string Country
    {
      get { return this.dataObject.epcountry; }
      set { this.dataObject.epcountry = value; }
    }

    /// <summary>
    /// Gets or sets the creation date of the address.
    /// </summary>
    [ElementField]
    public DateTime CreateDate
    {
      get { return this.dataObject.createddate; }
      set { this.dataObject.createddate = value; }
    }

    /// <summary>
    /// Gets or sets the flags.
    /// </summary>
    [ElementField]
    public long Flags
    {
      get { return this.dataObject.flags; }
      set { this.dataObject.flags = value; }
    }

    /// <summary>
    /// Gets or sets the Address number.
    /// </summary>
    [ElementField]
    public string AddressNumber
    {
      get { return this.dataObject.epaddressnumber; }
      set { this.dataObject.epaddressnumber = value; }
    }

    /// <summary>
    /// Adds an address to the eplanaddress table.
    /// </summary>
    /// <param name="session">The session to query with</param>
    /// <param name="address">The address to add</param>
    /// <returns>The address ID</returns>
    public static long Add(Session session, PlanAddress address)
    {
      PlanAddressDataAccess paa = new PlanAddressDataAccess(session);
      // Returns the ID read from the address after the insert.
      return paa.Add(address);
    }

    /// <summary>
    /// Adds eplanaddress records in bulk.
    /// </summary>
    /// <param name="session">The session to query with.</param>
    /// <param name="addresses">The addresses to add.</param>
    public static void AddAll(Session session, PlanAddressList addresses)
    {
      PlanAddressDataAccess paa = new PlanAddressDataAccess(session);
      paa.AddAll(addresses);
    }

    /// <summary>
    /// Updates an address in the eplanaddress table.
    /// </summary>
    /// <param name="session">The session to query with</param>
    /// <param name="address">The address to update with its new values.  The ID
    /// should remain the same as the address originally retrieved from the database.
    /// </param>
    /// <returns>True if update was successful.</returns>
    public static bool Update(Session session, PlanAddress address)
    {
      PlanAddressDataAccess paa = new PlanAddressDataAccess(session);
      // The result comes from PlanAddressDataAccess.Update, which always returns true.
      return paa.Update(address);
    }


    /// <summary>
    /// Adds the current address to the eplanaddress table.
    /// </summary>
    /// <returns>The address ID</returns>
    public long Add()
    {
      // -1 is returned when the address has no session, in which case no insert is made.
      long addressID = -1;
      if (_session != null)
        addressID = Add(_session, this);

      return addressID;
    }

    /// <summary>
    /// Update the current address to the eplanaddress table.
    /// </summary>
    /// <returns>True if update was successful and false otherwise.</returns>
    public bool Update()
    {
      // Stays false when there is no session, so false can mean that no update was attempted.
      bool returnSuccess = false;

      if (_session != null)
        returnSuccess = Update(_session, this);
      return returnSuccess;
    }

    /// <summary>
    /// Copies the properties of the passed in object into the current address.
    /// </summary>
    /// <param name="address">The address to copy from</param>
    public void Copy(PlanAddress address)
    {
      this.AddressNumber = address.AddressNumber;
      this.Address1 = address.Address1;
      this.Address2 = address.Address2;
      this.City = address.City;
      this.Country = address.Country;
      this.State = address.State;
      this.ZipCode = address.ZipCode;
    }
  }

  [ElementClass]
  public class PlanAddressList
   : DataObjectList<PlanAddress>
  { }
}

using System;

namespace Meldanix.Applications.Sharepoint.Services
{
  /// <summary>
  /// A SharePoint content type id such as 0x0101, and its place in the content type hierarchy.
  /// A child id is its parent's id followed either by two hex digits other than "00", or by
  /// "00" and a 32-digit GUID (0x0101 -> 0x010100112233445566778899AABBCCDDEEFF).
  /// </summary>
  public class SpsContentTypeId
  {
    private const string Prefix = "0x";
    private const int GuidSuffixLength = 34;

    public SpsContentTypeId(string id)
    {
      ID = id;
    }

    /// <summary>
    /// The content type id as SharePoint writes it.
    /// </summary>
    public string ID { get; private set; }

    /// <summary>
    /// The content type this one inherits from; null for the System content type (0x) or an
    /// empty id.
    /// </summary>
    public SpsContentTypeId Parent
    {
      get
      {
        if (string.IsNullOrEmpty(ID) || ID.Length <= Prefix.Length)
        {
          return null;
        }
        string digits = ID.Substring(Prefix.Length);
        int strip = 2;
        if (digits.Length >= GuidSuffixLength && digits.Substring(digits.Length - GuidSuffixLength, 2) == "00")
        {
          strip = GuidSuffixLength;
        }
        if (strip > digits.Length)
        {
          strip = digits.Length;
        }
        return new SpsContentTypeId(ID.Substring(0, ID.Length - strip));
      }
    }

    public override string ToString()
    {
      return ID;
    }
  }
}

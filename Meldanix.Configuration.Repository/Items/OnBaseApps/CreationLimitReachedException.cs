using System;

using Meldanix.Localization;

namespace Meldanix.Configuration.Repository.Items.OnBaseApps
{
  /// <summary>
  /// Exception for when an component's creation limit has been reached
  /// </summary>
  public class CreationLimitReachedException : Exception 
  { 
    /// <summary>
    /// Constructor for CreationLimitReachedException
    /// </summary>
    public CreationLimitReachedException() : base( Strings.GetString(
       "STR_OS_OBA_CREATION_LIMIT_REACHED"))
    {
    }
  }
}

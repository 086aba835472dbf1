/*
 * Event data for a changed property that also carries an optional field name, stored as an empty
 * string when none is given.
 */
using System.ComponentModel;

namespace Meldanix.ReportingDashboards.Shared.Core.ConfigurationPropertyBag
{
   public class ConfigurationPropertyBagChangedEventArgs : PropertyChangedEventArgs
   {
      public ConfigurationPropertyBagChangedEventArgs(string propertyName, string fieldName = null) 
         : base(propertyName)
      {
         FieldName = fieldName ?? string.Empty;
      }

      /// <summary>
      /// Property Field Name
      /// </summary>
      public string FieldName { get; private set; }
   }
}

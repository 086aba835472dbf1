/*
 * Reads a list of provider elements and picks each entry's concrete element class from its typeKey
 * attribute. When the type is first used, a static constructor builds a case-insensitive map from
 * type key to element class. It builds the map by scanning every non-dynamic assembly loaded at
 * that moment for exported subclasses of AuthenticationProviderElementBase that carry
 * TypeKeyAttribute. During parsing, RetrieveConfigurationElementType looks up each entry's typeKey
 * in that map.
 */
using System;
using System.Configuration;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using Meldanix.Authentication.Configuration.Polymorphic;

namespace Meldanix.Authentication.Configuration
{
    /// <summary>
    /// An collection of AuthenticationProviderElementBase 
    /// </summary>
    
    [ConfigurationCollection(typeof(AuthenticationProviderElementBase), AddItemName = "provider", CollectionType = ConfigurationElementCollectionType.BasicMap)]
    public class AuthenticationProviderElementCollection : PolymorphicConfigurationElementCollectionBase<AuthenticationProviderElementBase>, IAuthenticationProviderCollection
    {
        /// <summary>
        /// Shared by all instances. It is filled only in the static constructor and only read
        /// afterwards.
        /// </summary>
        private static readonly Dictionary<string, Type> providerTypeDictionary;

        /// <summary>
        /// Constructor 
        /// </summary>
        static AuthenticationProviderElementCollection()
        {
            providerTypeDictionary = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
            // Only assemblies already loaded when the type initializes are scanned; a provider
            // assembly loaded later does not get its key registered.
            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
            foreach(var assembly in assemblies)
            {
                // assemblies that are dynamic will throw when GetExportedTypes is called.
                if (assembly.IsDynamic)
                {
                    continue;
                }

                try
                {
                    // Any exception during this assembly's scan ends the scan of this assembly
                    // only. This includes a duplicate key rejected by Dictionary.Add. Keys added
                    // before the failure stay in the map.
                    Type[] exportedTypes = assembly.GetExportedTypes();
                    foreach (var exportedType in exportedTypes)
                    {
                        if (!exportedType.IsSubclassOf(typeof(AuthenticationProviderElementBase)))
                        {
                            continue;
                        }

                        Attribute[] attributes = Attribute.GetCustomAttributes(exportedType);
                        foreach (Attribute attr in attributes)
                        {
                            if (!(attr is TypeKeyAttribute))
                            {
                                continue;
                            }

                            TypeKeyAttribute attribute = attr as TypeKeyAttribute;
                            providerTypeDictionary.Add(attribute.TypeKey, exportedType);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Example: an outer exception "A" wrapping an inner exception of type X with
                    // message "B" gives "A\n\nInner Exception:X" followed directly by "B".
                    var retrievedExceptionMessages = recursiveInnerExceptionMessages(ex);
                    System.Diagnostics.Trace.WriteLine("Loaded assembly '" + assembly.FullName + "' unable to load exported types.\n"+ retrievedExceptionMessages, "AuthenticationProviderCollection");
                    continue;
                }               
            }
        }

        /// <summary>
        /// Obtain the message from the exception recursively until we reach null
        /// </summary>
        /// <param name="exception"></param>
        /// <returns></returns>
        private static string recursiveInnerExceptionMessages(Exception exception)
        {
            if (exception == null)
            {
                return string.Empty;
            }
            else
            {
                string retVal = exception.Message;
                if (exception.InnerException != null)
                {
                    // Appends the inner exception's type name, then recurses so every level of the
                    // chain adds its message.
                    retVal = retVal + "\n\nInner Exception:" + exception.InnerException.GetType();
                    retVal = retVal + recursiveInnerExceptionMessages(exception.InnerException);
                }
                return retVal;
            }
        }

        protected override Type RetrieveConfigurationElementType(XmlReader reader)
        {
            // Returns null for an entry with no attributes, a missing or empty typeKey, or a key
            // not in the map.
            if (reader.AttributeCount == 0)
            {
                return null;
            }

            string typeKey = reader.GetAttribute("typeKey");
            if (string.IsNullOrEmpty(typeKey))
            {
                return null;
            }

            // The lookup ignores case, so "BUILTIN:ONBASE" resolves to the same class as
            // "builtin:onbase".
            if (providerTypeDictionary.ContainsKey(typeKey))
            {
                return providerTypeDictionary[typeKey];
            }

            return null;
        }

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.Collections.Generic.IEnumerator`1"/> that can be used to iterate through the collection.
        /// </returns>
        public new IEnumerator<IAuthenticationProvider> GetEnumerator()
        {
            // Hides the base enumerator so callers enumerating this collection see
            // IAuthenticationProvider items.
            return base.GetEnumerator();
        }
    }
}

using System;
using System.Collections.Generic;
using Meldanix.Types;
using Meldanix.Public;

namespace Meldanix.Services
{
    /// <summary>
    /// A class that provides arguments to an Api service class's exception handler.
    /// </summary>
    public class ServiceClassExceptionArgs
    {
        /// <summary>
        /// The exception
        /// </summary>
        public Exception Exception;
        /// <summary>
        /// The response
        /// </summary>
        public Response Response;
        /// <summary>
        /// if set to <c>true</c> [cancel].
        /// </summary>
        public bool Cancel;
    }

    /// <summary>
    /// Base class for Api service classes.
    /// </summary>
    /// <remarks><para>
    /// All Api service classes should inherit from this class.  This class provides a number of helper/convenience methods for
    /// obtaining properties from a <see cref="Request" /> object, adding parameters from a <see cref="Request" /> object into a
    /// <see cref="Response" /> object, etc.
    /// </para><para>
    /// There are three important members that inheritors will likely access:
    /// <list type="bullet">
    /// <item><description>The SoaRequest property, which wraps the Request object passed into the method used to perform the service request.
    /// Accessing the SoaRequest property is thread-safe.  Most Api service classes use this property to obtain input arguments to the
    /// service.</description></item>
    /// <item><description>The SoaResponse property, which wraps the Response object used to contain the response of the service request.
    /// Accessing the SoaResponse property is thread-safe.  Most Api service classes use this property to add response data (through the
    /// <see cref="Response.Parameters" /> property) or to assign an error (through the <see cref="Response.Error" /> property).</description></item>
    /// <item><description>The COMSession property, which allows inheritors to utilize a Meldanix.Types.Session object, that provides a COM object 
    /// that can be passed to a Classic Api method.</description></item>
    /// </list>
    /// </para></remarks>
    public abstract class ServiceClassSkeleton
    {
        #region Constructor(s)

        /// <summary>
        /// Initializes a new instance of the ServiceClassSkeleton class.
        /// </summary>
        protected ServiceClassSkeleton()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Checks whether a Request property exists.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns>Whether the property is specified in the requet.</returns>
        public bool IsSpecified(String propertyName)
        {
            // A property counts as specified only when the indexer gives a non-null value, so a
            // parameter present with a null value reads as missing.
            return SoaRequest[propertyName] != null;
        }

        /// <summary>
        /// Gets a Request element property.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns>The element if the property is specified in the request; otherwise, null.</returns>
        public Element GetRequestElement(String propertyName)
        {
            if (SoaRequest[propertyName] != null)
            {
                // The as cast gives null when the parameter exists but is not an Element, the same
                // as when it is absent.
                return SoaRequest.Parameters.AccessElement(propertyName) as Element;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Gets a Request element list property.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns>The element list if the property is specified in the request; otherwise, null.</returns>
        public ElementList GetRequestElementList(String propertyName)
        {
            if (SoaRequest[propertyName] != null)
            {
                // A parameter that exists but is not an ElementList also comes back as null.
                return SoaRequest.Parameters.AccessList(propertyName) as ElementList;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Gets a Request element property.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="defaultValue">The value returned when the named property isn't a part of the Request object.</param>
        /// <returns>The property value otherwise, defaultValue.</returns>
        public Element GetRequestProperty(String propertyName, Element defaultValue)
        {
            if (SoaRequest[propertyName] != null)
            {
                // When the parameter exists but is not an Element, the result is null, not
                // defaultValue.
                return SoaRequest.Parameters.AccessElement(propertyName) as Element;
            }
            else
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Gets the request list property.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns>ElementList.</returns>
        public ElementList GetRequestProperty(String propertyName, ElementList defaultValue)
        {
            if (SoaRequest[propertyName] != null)
            {
                // When the parameter exists but is not an ElementList, the result is null, not
                // defaultValue.
                return SoaRequest.Parameters.AccessList(propertyName) as ElementList;
            }
            else
            {
                return defaultValue;
            }
        }
        
        /// <summary>
        /// Gets a Request element property.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="defaultValue">The value returned when the named property isn't a part of the Request object.</param>
        /// <returns>The property value otherwise, defaultValue.</returns>
        public bool GetRequestProperty(String propertyName, bool defaultValue)
        {
            var value = SoaRequest[propertyName];
            if (value != null)
            {
                // Convert.ToBoolean throws FormatException for strings other than "True" or
                // "False" in any case; defaultValue covers only a missing value.
                return Convert.ToBoolean(value);
            }
            else
            {
                return defaultValue;
            }
        }
        
        /// <summary>
        /// Gets a Request element property.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="defaultValue">The value returned when the named property isn't a part of the Request object.</param>
        /// <returns>The property value otherwise, defaultValue.</returns>
        public long GetRequestProperty(String propertyName, long defaultValue)
        {
            var value = SoaRequest[propertyName];
            if (value != null)
            {
                // Convert.ToInt64 throws on text that is not a number or is out of range; it does
                // not fall back to defaultValue.
                return Convert.ToInt64(value);
            }
            else
            {
                return defaultValue;
            }
        }
        
        /// <summary>
        /// Gets a Request element property.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="defaultValue">The value returned when the named property isn't a part of the Request object.</param>
        /// <returns>The property value otherwise, defaultValue.</returns>
        public long? GetRequestProperty(String propertyName, long? defaultValue)
        {
            var value = SoaRequest[propertyName];
            if (value != null)
            {
                // A present value always gives a non-null result; null comes back only when the
                // parameter is missing and defaultValue is null.
                return Convert.ToInt64(value);
            }
            else
            {
                return defaultValue;
            }
        }
        
        /// <summary>
        /// Gets a Request element property.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="defaultValue">The value returned when the named property isn't a part of the Request object.</param>
        /// <returns>The property value otherwise, defaultValue.</returns>
        public String GetRequestProperty(String propertyName, String defaultValue)
        {
            var value = SoaRequest[propertyName];
            if (value != null)
            {    
                // A present but empty string is returned as it is, not replaced by defaultValue.
                return Convert.ToString(value);
            }
            else
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Gets a Request element property.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="defaultValue">The value returned when the named property isn't a part of the Request object.</param>
        /// <returns>The property value otherwise, defaultValue.</returns>
        public DateTime GetRequestProperty(String propertyName, DateTime defaultValue)
        {
            var value = SoaRequest[propertyName];

            if (value != null)
            {
                long epoch;
                DateTime result;
                // A value made only of digits is read as an epoch before any date parsing, so
                // "20240101" becomes an epoch value, not a calendar date.
                if (long.TryParse(value.ToString(), out epoch))
                {
                    return Utility.EpochToDateTime(epoch);
                }
                else if (DateTime.TryParse(value.ToString(), out result))
                {
                    return result;
                }
                else if (!string.IsNullOrEmpty(value.ToString()))
                {
                    return Convert.ToDateTime(value);
                }
            }

            return defaultValue;
        }

        /// <summary>
        /// Gets a Request element property.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="defaultValue">The value returned when the named property isn't a part of the Request object.</param>
        /// <returns>The property value otherwise, defaultValue.</returns>
        public Guid GetRequestProperty(String propertyName, Guid defaultValue)
        {
            var value = SoaRequest[propertyName];
            
            if (value != null)
            {
                // The Guid constructor throws FormatException for text that is not a Guid;
                // defaultValue covers only a missing value.
                return new Guid(value.ToString());
            }
            return defaultValue;
        }

        /// <summary>
        /// Gets the element's property.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns>Element.</returns>
        public Element GetPropertyFromElement(Element element, String propertyName, Element defaultValue)
        {
            // The element must not be null. A property of another type is treated like a missing
            // one and gives defaultValue.
            var property = element.GetProperty(propertyName) as Element;
            
            if (property != null)
            {
                return property;
            }
            return defaultValue;
        }

        /// <summary>
        /// Gets the properties from element.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns>ElementList.</returns>
        public ElementList GetPropertyFromElement(Element element, String propertyName, ElementList defaultValue)
        {
            var property = element.GetProperty(propertyName) as ElementList;

            if (property != null)
            {
                return property;
            }
            return defaultValue;
        }

        /// <summary>
        /// Gets the element's properties.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns>System.Boolean.</returns>
        public Boolean GetPropertyFromElement(Element element, String propertyName, Boolean defaultValue)
        {
            var value = element.GetProperty(propertyName);

            if (value != null)
            {
                if (value is Boolean)
                {
                    return (Boolean)value;
                }

                // Boolean values are returned as they are; beyond those, only string values are
                // checked. A value of any other type, an empty string among them, gives
                // defaultValue and is never converted.
                var stringValue = value as String;

                if (!string.IsNullOrEmpty(stringValue))
                {
                    // "T" and "F" are accepted in any case as shorthand, in addition to "True" and
                    // "False".
                    if (String.Compare(stringValue, "T", StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        return true;
                    }
                    else if (String.Compare(stringValue, "F", StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        return false;
                    }
                    else
                    {
                        // Any other non-empty text is handed to Convert.ToBoolean, which throws
                        // FormatException.
                        return Convert.ToBoolean(value);
                    }
                }
            }
            return defaultValue;
        }
        
        /// <summary>
        /// Gets the element's properties.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns>System.Int64.</returns>
        public Int64 GetPropertyFromElement(Element element, String propertyName, Int64 defaultValue)
        {
            var value = element.GetProperty(propertyName);
            if (value != null)
            {
                // Convert.ToInt64 throws on non-numeric text or on overflow; it does not fall back
                // to defaultValue.
                return Convert.ToInt64(value);
            }
            return defaultValue;
        }
        
        /// <summary>
        /// Gets the element's properties.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns>System.String.</returns>
        public String GetPropertyFromElement(Element element, String propertyName, String defaultValue)
        {
            var value = element.GetProperty(propertyName);
            if (value != null)
            {
                return Convert.ToString(value);
            }
            return defaultValue;
        }

        /// <summary>
        /// Gets the element's property converted to T, or defaultValue when it is missing.
        /// </summary>
        public T GetPropertyFromElement<T>(Element element, String propertyName, T defaultValue = default(T))
        {
            var value = element.GetProperty(propertyName);
            if (value != null)
            {
                return (T)Convert.ChangeType(value, typeof(T));
            }
            return defaultValue;
        }
        
        /// <summary>
        /// Gets the Request by reflecting a named property into an enum.
        /// </summary>
        /// <typeparam name="Tenum">The type of the enum.</typeparam>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns>Tenum.</returns>
        public Tenum GetRequestEnum<Tenum>(String propertyName) where Tenum : struct, IConvertible
        {
            // A missing property parses String.Empty, so Enum.Parse throws instead of returning a
            // value. Matching is case-sensitive and numeric text is accepted.
            return (Tenum)Enum.Parse(typeof(Tenum), GetRequestProperty(propertyName, String.Empty));
        }
        
        /// <summary>
        /// Gets a named property of the Request, and attempts to parse the property value as an enum.
        /// </summary>
        /// <typeparam name="Tenum">The type of the enum.</typeparam>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="defaultValue">The value returned if the named property isn't a part of the Request object.</param>
        /// <returns>
        /// An enum parsed value if property value holds such, defaultValue otherwise.
        /// </returns>
        public Tenum GetRequestEnum<Tenum>(String propertyName, Tenum defaultValue) where Tenum : struct, IConvertible
        {
            // Presence is tested by key here, not by a non-null indexer value as elsewhere, so a
            // key stored with a null value parses an empty string and throws.
            if (SoaRequest.Parameters.Values.ContainsKey(propertyName))
            {
                return (Tenum)Enum.Parse(typeof(Tenum), GetRequestProperty(propertyName, String.Empty));
            }
            else
            {
                return defaultValue;
            }
        }
        
        /// <summary>
        /// This method may be overridden by inheritors to conduct their own generic exception handling; such
        /// as logging the exception.
        /// </summary>
        /// <param name="e">The Exception that was thrown while attempting to perform the service request.</param>
        /// <remarks><para>
        /// The default implementation of this method simply assigns the exception to the response.
        /// </para><para>
        /// It is important to note that the <see cref="Request" /> object is not available to this method.  This method is intentionally
        /// generic to handle Exceptions that occur before, during, and after the service request.
        /// </para></remarks>
        public virtual void OnException(ServiceClassExceptionArgs e)
        {
            var ex = e.Exception;

            // An MeldanixException keeps its ErrorCode on the response error; any other exception
            // gets an error without a code.
            var exception = ex as MeldanixException;
            ServiceError error;
            if (exception != null)
            {
                // TargetSite is not null-checked on this branch as it is below, so an
                // MeldanixException with no TargetSite throws here.
                error = new ServiceError(ex.Message, ex.Source, ex.StackTrace, ex.TargetSite.ToString());
                error.ErrorCode = exception.ErrorCode;
                e.Response.Error = error;
                // The early return keeps the generic error below from replacing the one that
                // carries the code.
                return;
            }

            string targetSite = string.Empty;
            if (ex.TargetSite != null)
            {
                targetSite = ex.TargetSite.ToString();
            }
            // Every exception replaces any Error already on the response; Cancel is never read by
            // this default handler.
            e.Response.Error = new ServiceError(ex.Message, ex.Source, ex.StackTrace, targetSite);
        }

        #endregion

        #region Binding properties

        /// <summary>
        /// Gets the Request that's wrapped by the inheriting Api service class.
        /// </summary>
        /// <value>The Request wrapped by the inheriting class.</value>
        /// <remarks><para>
        /// It is assumed that the Request object can be accessed by multiple threads, although the Platform Server Api doesn't
        /// support this scenario.  Therefore this property is thread-safe.  It is safe to access the Request object without
        /// any additional locking by inheriting classes.
        /// </para></remarks>
        protected Request SoaRequest
        {
            // Nothing is stored on the instance; each read goes to ServiceMethodContext.Current,
            // so the result depends on the call context of the reading thread.
            get { return Meldanix.Services.ServiceMethodContext.Current.Request; }
        }
        
        /// <summary>
        /// Gets or sets the Response that's wrapped by the inheriting Api service class.
        /// </summary>
        /// <value>The Response wrapped by the inheriting class. </value>
        /// <remarks>It is assumed that the Response object can be accessed by multiple threads, although the
        /// Platform Server Api doesn't support this scenario.  Inheritors must ensure that Response object is only set and
        /// accessed by a single thread.</remarks>
        protected Response SoaResponse
        {
            get { return Meldanix.Services.ServiceMethodContext.Current.Response; }
            // The setter replaces the context's Response, so a reference taken earlier from
            // SoaResponse no longer points at the response in use.
            set { Meldanix.Services.ServiceMethodContext.Current.Response = value; }
        }

        /// <summary>
        /// Gets the handler that's wrapped by the inheriting Api Service class.
        /// </summary>
        /// <value>
        /// The Handler wrapped by the inheriting class.
        /// </value>
        protected object Handler
        {
            get { return Meldanix.Services.ServiceMethodContext.Current.Handler; }
        }

        /// <summary>
        /// Gets the list of RequiredLicense instances wrapped by the inheriting Api service class.
        /// </summary>
        /// <value>
        /// The list of RequiredLicense instances wrapped by the inheriting class.
        /// </value>
        public List<RequiredLicense> RequiredLicenses
        {
            get { return _requiredLicenses; }
        }

        /// <summary>
        /// Gets the list of RequiredClientPrivilege instances wrapped by the inheriting Api service class.
        /// </summary>
        /// <value>
        /// The list of RequiredClientPrivilege instances wrapped by the inheriting class.
        /// </value>
        public List<RequiredClientPrivilege> RequiredClientPrivileges
        {
            get { return _requiredClientPrivileges; }
        }

        /// <summary>
        /// Gets the list of RequiredConfigurationRight instances wrapped by the inheriting Api service class.
        /// </summary>
        /// <value>
        /// The list of RequiredConfigurationRight instances wrapped by the inheriting class.
        /// </value>
        public List<RequiredConfigurationRight> RequiredConfigurationRights
        {
            get { return _requiredConfigurationRights; }
        }

        /// <summary>
        /// Gets The Meldanix.Types.Session object that's necessary to pass into a Classic Api method.
        /// </summary>
        /// <value>
        /// The Meldanix.Types.Session object that wraps an object can be passed into a Classic Api method.
        /// </value>
        /// <exception cref="System.InvalidOperationException">If authenticating the current service method context
        /// returns no session object.</exception>
        protected object COMSession
        {
            get
            {
                // Each read calls Authenticate again; nothing is cached, so callers that need one
                // session should keep the result.
                object session = ServiceMethodContext.Current.Authenticator.Authenticate();
                if (session == null)
                {
                    // Only a null result throws; the type of the returned object is not checked,
                    // despite the message.
                    throw new InvalidOperationException("GetCredentials returned an object that was not a Session");
                }
                return session;
            }
        }

        #endregion
        /// <summary>
        /// The list of required licenses.
        /// </summary>
        private List<RequiredLicense> _requiredLicenses = new List<RequiredLicense>();
        /// <summary>
        /// The list of required configuration rights.
        /// </summary>
        private List<RequiredConfigurationRight> _requiredConfigurationRights = new List<RequiredConfigurationRight>();
        /// <summary>
        /// The list of required client privileges.
        /// </summary>
        private List<RequiredClientPrivilege> _requiredClientPrivileges = new List<RequiredClientPrivilege>();
        /// <summary>
        /// The synchronize lock object
        /// </summary>
        private object syncLock = new object();
    }
}

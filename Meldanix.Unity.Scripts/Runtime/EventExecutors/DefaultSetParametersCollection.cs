using System;
using System.Collections.Generic;
using System.Linq;

using Meldanix.Types;

using Meldanix.Unity.Scripts.Utilities;

namespace Meldanix.Unity.Scripts.Runtime.EventExecutors
{
    /// <summary>
    /// A collection class for setting parameters, containing specific methods for setting typed parameters.
    /// </summary>
    internal class DefaultSetParametersCollection
    {
        /// <summary>
        /// The underlying parameter collection.
        /// </summary>
        private readonly EventExecutor.ISetParametersCollection _collection;

        /// <summary>
        /// Gets the underlying parameter collection.
        /// </summary>
        public EventExecutor.ISetParametersCollection Collection
        {
            get { return _collection; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DefaultSetParametersCollection"/> class.
        /// </summary>
        /// <param name="collection">The underlying parameter collection.</param>
        public DefaultSetParametersCollection(EventExecutor.ISetParametersCollection collection)
        {
            _collection = collection;
        }

        /// <summary>
        /// Gets the boolean parameter.
        /// </summary>
        /// <param name="parameter">The name of the parameter.</param>
        /// <returns>The boolean value of the parameter.</returns>
        public bool GetBooleanParameter(string parameter)
        {
            return this.GetParameter(parameter, false);
        }

        /// <summary>
        /// Gets the boolean parameter.
        /// </summary>
        /// <param name="parameter">The name of the parameter.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns>The boolean value of the parameter.</returns>
        public bool GetParameter(string parameter, bool defaultValue)
        {
            // A missing parameter reaches Convert as null, which yields false rather than
            // defaultValue. So the default applies only when conversion throws, for example on the
            // string "abc".
            object value = this.GetObjectParameter(parameter);
            try
            {
                return Convert.ToBoolean(value);
            }
            catch (Exception)
            {
                // Use default value if conversion fails.
            }

            return defaultValue;
        }

        /// <summary>
        /// Gets the integer parameter.
        /// </summary>
        /// <param name="parameter">The name of the parameter.</param>
        /// <returns>The integer value of the parameter.</returns>
        public int GetIntParameter(string parameter)
        {
            return this.GetParameter(parameter, 0);
        }

        /// <summary>
        /// Gets the integer parameter.
        /// </summary>
        /// <param name="parameter">The name of the parameter.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns>The integer value of the parameter.</returns>
        public int GetParameter(string parameter, int defaultValue)
        {
            // A missing parameter converts to 0, not to defaultValue. Convert rounds fractions to
            // even, so 2.5 becomes 2 and 3.5 becomes 4. Values beyond Int32 range throw
            // OverflowException, which falls back to defaultValue.
            object value = this.GetObjectParameter(parameter);
            try
            {
                return Convert.ToInt32(value);
            }
            catch (Exception)
            {
                // Use default value if conversion fails.
            }

            return defaultValue;
        }

        /// <summary>
        /// Gets the long parameter.
        /// </summary>
        /// <param name="parameter">The name of the parameter.</param>
        /// <returns>The long value of the parameter.</returns>
        public long GetLongParameter(string parameter)
        {
            return this.GetParameter(parameter, 0L);
        }

        /// <summary>
        /// Gets the long parameter.
        /// </summary>
        /// <param name="parameter">The name of the parameter.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns>The long value of the parameter.</returns>
        public long GetParameter(string parameter, long defaultValue)
        {
            // As with the int overload, a missing parameter gives 0. Only unconvertible or
            // out-of-range values fall back to defaultValue.
            object value = this.GetObjectParameter(parameter);
            try
            {
                return Convert.ToInt64(value);
            }
            catch (Exception)
            {
                // Use default value if conversion fails.
            }

            return defaultValue;
        }

        /// <summary>
        /// Gets the decimal parameter.
        /// </summary>
        /// <param name="parameter">The name of the parameter.</param>
        /// <returns>The decimal value of the parameter.</returns>
        public decimal GetDecimalParameter(string parameter)
        {
            return this.GetParameter(parameter, Decimal.Zero);
        }

        /// <summary>
        /// Gets the decimal parameter.
        /// </summary>
        /// <param name="parameter">The name of the parameter.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns>The decimal value of the parameter.</returns>
        public decimal GetParameter(string parameter, decimal defaultValue)
        {
            // A missing parameter gives 0m. Only values that fail to convert fall back to
            // defaultValue.
            object value = this.GetObjectParameter(parameter);
            try
            {
                return Convert.ToDecimal(value);
            }
            catch (Exception)
            {
                // Use default value if conversion fails.
            }

            return defaultValue;
        }

        /// <summary>
        /// Gets the string parameter.
        /// </summary>
        /// <param name="parameter">The name of the parameter.</param>
        /// <returns>The string value of the parameter.</returns>
        public string GetStringParameter(string parameter)
        {
            return GetParameter(parameter, (string)null);
        }

        /// <summary>
        /// Gets the string parameter.
        /// </summary>
        /// <param name="parameter">The name of the parameter.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns>The string value of the parameter.</returns>
        public string GetParameter(string parameter, string defaultValue)
        {
            object value = this.GetObjectParameter(parameter);
            // This check is needed because Convert.ToString on a null object returns an empty
            // string, which would hide the caller's default.
            if (value == null)
            {
                return defaultValue;
            }
            
            try
            {
                return Convert.ToString(value);
            }
            catch (Exception)
            {
                // Use default value if conversion fails.
            }

            return defaultValue;
        }

        /// <summary>
        /// Gets the LongID parameter.
        /// </summary>
        /// <remarks>
        /// This only works if the parameter is an integer.  Values less
        /// than or equal zero are considered invalid, and the method 
        /// will return an invalid LongID.
        /// </remarks>
        /// <param name="parameter">The name of the parameter.</param>
        /// <returns>The long ID.</returns>
        public LongID GetLongIDParameter(string parameter)
        {
            return this.GetParameter(parameter, default(LongID));
        }

        /// <summary>
        /// Gets the list of LongIDs parameter.
        /// </summary>
        /// <remarks>
        /// This only works if the parameter is an element list of integers.  Values less
        /// than or equal zero are not considered valid, so they will not be returned in
        /// in the resulting list.
        /// </remarks>
        /// <param name="parameter">The name of the parameter.</param>
        /// <returns>The list of long IDs.</returns>
        public IList<LongID> GetLongIDListParameter(string parameter)
        {
            // A parameter that is missing or not an IEnumerable<object> casts to null, and the
            // result is then an empty list, never null. Elements that fail to convert become
            // long.MinValue so the positive filter drops them. For example, [3, "x", -1, 7] gives
            // [3, 7].
            return this.GetParameter<IEnumerable<object>>(parameter)?.Select(
                v =>
                {
                    try
                    {
                        return Convert.ToInt64(v);
                    }
                    catch (Exception)
                    {
                        // Use invalid value.
                        return long.MinValue;
                    }
                }).Where(
                    v => v > 0L).Select(
                    v => new LongID(v)).ToList() ?? Enumerable.Empty<LongID>().ToList();
        }

        /// <summary>
        /// Gets the LongID parameter.
        /// </summary>
        /// <remarks>
        /// This only works if the parameter is an integer.  Values less
        /// than or equal zero are considered invalid, and the method 
        /// will return the provided default value.
        /// </remarks>
        /// <param name="parameter">The name of the parameter.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns>The long ID.</returns>
        public LongID GetParameter(string parameter, LongID defaultValue)
        {
            // Missing or unconvertible values read as 0 here, so they take the same path as
            // non-positive IDs and return defaultValue.
            long longIDValue = this.GetParameter(parameter, 0L);
            if (longIDValue <= 0L)
            {
                return defaultValue;
            }
            else
            {
                return new LongID(longIDValue);
            }
        }

        /// <summary>
        /// Gets the magic typed value parameter.  This is here so any type 
        /// can be extracted, except types that would throw an <see cref="System.InvalidCastException"/> 
        /// while trying to retrieve its value.
        /// </summary>
        /// <typeparam name="TValue">Type of value being retrieved.</typeparam>
        /// <param name="parameter">The name of the parameter.</param>
        /// <returns>The typed value of the parameter.</returns>
        public TValue GetParameter<TValue>(string parameter)
        {
            return this.GetParameter(parameter, default(TValue));
        }

        /// <summary>
        /// Gets the magic typed value parameter.  This is here so any type 
        /// can be extracted, except types that would throw an <see cref="System.InvalidCastException"/> 
        /// while trying to retrieve its value.
        /// </summary>
        /// <typeparam name="TValue">Type of value being retrieved.</typeparam>
        /// <param name="parameter">The name of the parameter.</param>
        /// <param name="defaultValue">The default value to return in the case of failure</param>
        /// <returns>The typed value of the parameter.</returns>
        public TValue GetParameter<TValue>(string parameter, TValue defaultValue)
        {
            // This is a plain cast, not a conversion. A boxed int requested as long throws
            // InvalidCastException and returns defaultValue. A null value requested as a value
            // type also falls back. A null value requested as a reference type returns null.
            object value = this.GetObjectParameter(parameter);
            try
            {
                return (TValue)value;
            }
            catch (Exception)
            {
                // Use default value if conversion fails.
            }

            return defaultValue;
        }

        /// <summary>
        /// Gets the object parameter.
        /// </summary>
        /// <param name="parameter">The name of the parameter.</param>
        /// <returns>The object value of the parameter.</returns>
        private object GetObjectParameter(string parameter)
        {
            object value;
            // A name that is not found is reported as null, so callers cannot tell an absent
            // parameter from one explicitly set to null.
            if (!this.Collection.TryGetParameter(parameter, out value))
            {
                value = null;
            }

            return value;
        }
    }
}

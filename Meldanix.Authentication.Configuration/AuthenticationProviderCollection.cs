using System.Collections.Generic;
namespace Meldanix.Authentication.Configuration
{
    /// <summary>
    /// Authentication provider collection.
    /// </summary>
    public class AuthenticationProviderCollection : List<AuthenticationProvider>, IAuthenticationProviderCollection
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AuthenticationProviderCollection"/> class.
        /// </summary>
        public AuthenticationProviderCollection()
            : base()
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="AuthenticationProviderCollection"/> class.
        /// </summary>
        public AuthenticationProviderCollection(IAuthenticationProviderCollection collection)
            : base()
        {
            // Each item is copied into a standalone AuthenticationProvider, so the copy does not
            // track later changes to the source collection.
            foreach (var item in collection)
            {
                this.Add(new AuthenticationProvider(item));
            }
        }

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.Collections.Generic.IEnumerator`1"/> that can be used to iterate through the collection.
        /// </returns>
        System.Collections.Generic.IEnumerator<IAuthenticationProvider> System.Collections.Generic.IEnumerable<IAuthenticationProvider>.GetEnumerator()
        {
            // This cast assumes List's struct enumerator can be converted to IEnumerator of
            // IAuthenticationProvider. A List of AuthenticationProvider yields IEnumerator of
            // AuthenticationProvider, which is covariant to the interface, so the boxed cast
            // succeeds.
            return (System.Collections.Generic.IEnumerator<IAuthenticationProvider>)this.GetEnumerator();
        }
        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.Collections.Generic.IEnumerator`1"/> that can be used to iterate through the collection.
        /// </returns>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return (System.Collections.IEnumerator)this.GetEnumerator();
        }
    }
}

using System;
using Meldanix.Public;
using Meldanix.Types;

namespace Meldanix.Services.Client
{
    /// <summary>
    /// This class includes helpful methods for modifying authentication token objects.
    /// </summary>
    public static class AuthenticationTokenExtensions
    {
        /// <summary>
        /// Adds the OnBase session ID parameter to the provided authentication token if it is not already present.
        /// </summary>
        /// <param name="authenticationToken">The authentication token being modified.</param>
        /// <param name="sessionID">The sessionID being added to the authentication token.</param>
        /// <returns>The provided authentication token, after the sessionID has been added to the authentication token.</returns>
        public static IAuthenticationToken AddParameterSessionID(this IAuthenticationToken authenticationToken, string sessionID)
        {
            // The match on name ignores case, so an existing "SessionId" parameter leaves the
            // token unchanged.
            return authenticationToken.AddParameterWithoutDuplication("sessionID", sessionID);
        }

        /// <summary>
        /// Adds the field application ID parameter to the provided authentication token if it is not already present.
        /// </summary>
        /// <param name="authenticationToken">The authentication token being modified.</param>
        /// <param name="fieldApplicationID">The field application ID being added to the authentication token.</param>
        /// <returns>The provided authentication token, after the field application ID has been added to the authentication token.</returns>
        public static IAuthenticationToken AddParameterFieldApplicationID(this IAuthenticationToken authenticationToken, long fieldApplicationID)
        {
            return authenticationToken.AddParameterWithoutDuplication("FieldApplicationID", fieldApplicationID);
        }

        /// <summary>
        /// Adds the parameter with the parameter name and parameter value to the provided authentication token if it is not already present.
        /// </summary>
        /// <typeparam name="T">The type of the parameter value being set.</typeparam>
        /// <param name="authenticationToken">The authentication token being modified.</param>
        /// <param name="parameterName">The name of the parameter being added to the authentication token.</param>
        /// <param name="parameterValue">The value of the parameter being added to the authentication token.</param>
        /// <returns>The provided authentication token, after the parameter has been added to the authentication token.</returns>
        public static IAuthenticationToken AddParameterWithoutDuplication<T>(this IAuthenticationToken authenticationToken, string parameterName, T parameterValue)
        {
            // Entries that are not Parameter objects are skipped during the duplicate check.
            foreach (Object parameterObject in authenticationToken.Parameters)
            {
                Parameter parameter = parameterObject as Parameter;
                // An existing parameter with this name is kept with its old value; the new value
                // is not applied.
                if (parameter != null &&
                    parameter.Name.Equals(parameterName, StringComparison.InvariantCultureIgnoreCase))
                {
                    // Don't modify the token if it already has this parameter
                    return authenticationToken;
                }
            }

            // Changes the token passed in; returning it is only for chaining.
            authenticationToken.AddParameter(parameterName, parameterValue);
            return authenticationToken;
        }
    }
}

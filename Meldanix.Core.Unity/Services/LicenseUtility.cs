using System;
using System.Configuration;
using Meldanix.Core.License;
using Meldanix.Unity;

namespace Meldanix.Core.Unity.Services
{
  // Careful when modifying code in this class. It is at the core of
  // product licensing and any failures can be very difficult to track down.
  internal static class LicenseUtility
  {
    internal const string INTEGRATION_LICENSE_KEY = "Unity API License Token Key {C16B4B82-EE4B-446E-88CC-AE82C6E7A6E0}";

    /// <summary>
    /// Given a license token, this method validates the token and extracts the product code.
    /// </summary>
    /// <param name="licenseToken">The license token received from the Imaging application service.</param>
    /// <param name="customProductCode">The product code extracted from the license token.</param>
    internal static void VerifyLicenseToken(string licenseToken, out long? customProductCode)
    {
      // Cleared first so the out value is null whenever any check below throws.
      customProductCode = null;

      // Null, empty and whitespace-only tokens are all reported as an argument null failure.
      if (string.IsNullOrWhiteSpace(licenseToken))
      {
        throw new ArgumentNullException("licenseToken");
      }

      LicenseToken token;
      try
      {
        token = LicenseToken.FromString(licenseToken);
      }
      catch (Exception e)
      {
        // Any parse failure is rethrown with the raw token text and the parser message, so the
        // original exception type and stack are not kept.
        throw new InvalidOperationException("The License Token '" + licenseToken + "' was invalid and failed parsing. " + e.Message);
      }
      // The product code is read only after signature and date checks pass, so an unverified token
      // never yields a code.
      validateLicenseToken(token);

      customProductCode = token.CustomProductCode;
    }

    /// <summary>
    /// Acquires a license required to run Unity Imaging/Unity API events.
    /// </summary>
    /// <param name="session">The session to acquire the license for.</param>
    internal static void VerifyUnityIntegrationLicense(Session session)
    {
      LicenseManager.GetLicenseManager(session.DataSourceName).AcquireServerLicense(session, ServerProductCode.PC_UnityApi);
    }

    /// <summary>
    /// Acquire the appropriate license with the given session. Is referred to as the Unity Imaging license in the Configuration Manager product.
    /// </summary>
    /// <param name="session">The session to acquire the license for.</param>
    /// <param name="licenseToken">The license token passed in from the session.</param>
    /// <remarks>
    /// If the license token does not exist, this will check for a Unity API license otherwise it 
    /// will check for a Unity API Integration license for this session. This will not consume a license.
    /// </remarks>
    /// <exception cref="InvalidLicensingException">License failed to acquire due to an error or a missing License Token.</exception>
    internal static void VerifyLicenseTokenOrIntegrationLicense(Session session, string licenseToken)
    {
      // A non-blank token always takes precedence; the integration license is the fallback only
      // when no token is supplied.
      if (!string.IsNullOrWhiteSpace(licenseToken))
      {
        long? customProductCode;
        VerifyLicenseToken(licenseToken, out customProductCode);
        // Assumes a verified token always carries a product code; a null code throws here when
        // Value is read.
        VerifyCustomProductCodeLicense(session, customProductCode.Value);
      }
      else
      {
        VerifyUnityIntegrationLicense(session);
      }
    }

    /// <summary>
    /// To check that License token is valid
    /// </summary>
    /// <param name="token">The parsed License token</param>
    private static void validateLicenseToken(LicenseToken token)
    {
      //check if LicenseToken is valid
      if (!token.VerifyRSASignature())
      {
        // The signature is checked before the dates, so a forged token is reported as unsigned
        // rather than expired.
        throw new InvalidOperationException("The License Token did not have a valid signature.");

      }

      //check if LicenseToken is expired
      if (token.ValidFrom > DateTime.Now.Date || token.ValidTo < DateTime.Now.Date)
      {
        // Compares whole dates in local server time, so a token is usable for the full first and
        // last day of its range.
        throw new InvalidOperationException("The License Token has expired or is not valid yet.");
      }
    }

    /// <summary>
    /// Acquires a specific custom product code license with a given session.
    /// </summary>
    /// <param name="session">The session to acquire the license for.</param>
    /// <param name="customProductCode">The product code used to acquire the license.</param>
    internal static void VerifyCustomProductCodeLicense(Session session, long customProductCode)
    {
      LicenseManager licenseManager = LicenseManager.GetLicenseManager(session.DataSourceName);
      // A code with no matching product is reported separately from a product that exists but has
      // no accessible license.
      Product product = licenseManager.Products.Find(customProductCode);

      if (product == null)
      {
        throw new InvalidOperationException("Cannot find product for product code " + customProductCode);
      }
      // The product code is cast straight to a product type, so codes and product types must share
      // the same numbering.
      if (!licenseManager.IsProductLicenseAccessible(session, (ProductType)customProductCode))
      {
        throw new InvalidLicensingException("Failed to acquire '" + product.Name + "' server license");
      }
    }

    /// <summary>
    /// Acquire the appropriate license with the given session. Is referred to as the Unity Imaging license in the Configuration Manager product.
    /// </summary>
    /// <param name="session">The session to acquire the license for.</param>
    /// <param name="authToken">The authentication token containing the license token.</param>
    /// <remarks>
    /// If the license token exists, the authenticate will call <see cref="VerifyLicenseToken"/> otherwise it will 
    /// check for a Unity API Integration license for this session. This will not consume a license.
    /// </remarks>
    /// <exception cref="InvalidLicensingException">License failed to acquire due to an error or a missing License Token.</exception>
    internal static void VerifyIntegrationLicense(Session session, Types.AuthenticationToken authToken)
    {
      // The cast requires the LicenseToken value to be a string or null.
      string licenseToken = (string)authToken.Parameters.Values["LicenseToken"];

      if (!string.IsNullOrWhiteSpace(licenseToken))
      {
        long? customProductCode;
        VerifyLicenseToken(licenseToken, out customProductCode);

        VerifyCustomProductCodeLicense(session, customProductCode.Value);
      }
      else
      {
        // With no token, a positive code cached on the session is checked instead; zero or
        // negative falls back to the integration license.
        long customProductCode;
        // check if the session already has a custom product code cached (from the authenticate call)
        if (session.Cache.TryGetItem(CacheKey.CustomProductCode, out customProductCode) &&
          customProductCode > 0)
        {
          VerifyCustomProductCodeLicense(session, customProductCode);
        }
        else
        {
          VerifyUnityIntegrationLicense(session);
        }
      }
    }
    
    /// <summary>
    /// Adds the custom product code in the session.Cache under <see cref="CacheKey.CustomProductCode"/> key.
    /// </summary>
    /// <param name="session">Session to which the custom product code is added.</param>
    /// <param name="customProductCode">The product code to add to the session.</param>
    internal static void AddCustomProductCodeToSession(Session session, long customProductCode)
    {
      // A null session is silently ignored and nothing is cached.
      if (session != null)
      {
        session.Cache.AddItem(CacheKey.CustomProductCode, customProductCode);
      }
    }
  }
}

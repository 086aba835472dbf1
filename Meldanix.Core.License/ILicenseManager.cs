/*
 * Declares the licensing contract. Client licenses are acquired per session. Server licenses are
 * acquired with or without a session. Callers can ask whether a product is licensed, present,
 * assignable or accessible, count licenses, and free or register workstation products. Each
 * acquire method has a Try form that returns a bool and hands the license out through an out
 * parameter, while the plain form returns the license directly. Most queries have overloads keyed
 * by ProductType, ClientProductCode or ServerProductCode, with or without a Session.
 */
using System.Collections.Generic;

namespace Meldanix.Core.License;

/// <summary>
/// Contract for acquiring, releasing and querying product licenses.
/// </summary>
public interface ILicenseManager
{
    ProductList Products { get; }

    LicenseBase AcquireClientLicense(Session session, Meldanix.ClientProductCode productCode);

    LicenseBase AcquireServerLicense(Meldanix.ServerProductCode productCode);

    LicenseBase AcquireServerLicense(Session session, Meldanix.ServerProductCode productCode);

    Meldanix.ClientProductCode DetermineClientProductCodeForSession(Session session);

    bool FreeClientLicense(Session session, Meldanix.ClientProductCode code);

    /// <summary>
    /// Returns a HashSet, so a client product code appears at most once in the result.
    /// </summary>
    HashSet<Meldanix.ClientProductCode> FreeNamedAndConcurrentClientLicenses(Session session);

    IEnumerable<ClientLicenseBase> GetAcquiredClientLicenses(Session session);

    long GetLicenseCount(Meldanix.ServerProductCode code);

    long GetLicenseCount(Session session, Meldanix.ClientProductCode code);

    bool IsClientLicenseAcquired(Session session, Meldanix.ClientProductCode productCode);

    bool IsProductLicensed(Meldanix.ProductType productType);

    bool IsProductLicenseAccessible(Session session, Meldanix.ProductType productType);

    bool IsProductLicenseAccessible(Session session, Meldanix.ClientProductCode productCode);

    bool IsProductLicenseAccessible(Session session, Meldanix.ServerProductCode productCode);

    bool IsProductLicensePresent(Meldanix.ProductType productType);

    bool IsProductLicensePresent(Meldanix.ServerProductCode productCode);

    bool IsProductLicenseAssignable(Meldanix.ProductType productType);

    bool IsProductLicensed(Meldanix.ServerProductCode productCode);

    bool IsProductLicensed(Session session, Meldanix.ClientProductCode productCode);

    bool IsProductLicensed(Session session, Meldanix.ProductType productType);

    bool IsProductLicensed(Session session, Meldanix.ServerProductCode productCode);

    /// <summary>
    /// Takes a data source name instead of a session, for callers that have no Session.
    /// </summary>
    bool IsServerLicenseAcquired(string dataSourceName, Meldanix.ServerProductCode productCode);

    bool IsServerLicenseAcquired(Session session, Meldanix.ServerProductCode productCode);

    /// <summary>
    /// Callers should check the bool result before using retLicense.
    /// </summary>
    bool TryAcquireClientLicense(Session session, Meldanix.ClientProductCode productCode, out LicenseBase retLicense);

    bool TryAcquireServerLicense(Meldanix.ServerProductCode productCode, out LicenseBase retLicense);

    bool TryAcquireServerLicense(Session session, Meldanix.ServerProductCode productCode, out LicenseBase retLicense);

    bool TryDeregisterWorkstationProduct(Session session, Meldanix.ClientProductCode code, out Product productDeregistered);

    /// <summary>
    /// When assignmentType is omitted, it takes the enum's zero value.
    /// </summary>
    bool TryRegisterWorkstationProduct(Session session, Meldanix.ClientProductCode code, out Product productRegistered, Meldanix.Common.Core.LicenseAssignmentType assignmentType = default);
}

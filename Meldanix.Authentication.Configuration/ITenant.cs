/*
 * A tenant with a name and user populations; its root URI is offered both as a property and
 * through GetRoot.
 */
namespace Meldanix.Authentication.Configuration
{
    using System;
    using System.Security.Cryptography.X509Certificates;

    public interface ITenant
    {
        string Name { get; }
        IUserPopulationCollection UserPopulations { get; }
        Uri Root { get; }

        Uri GetRoot();
    }
}

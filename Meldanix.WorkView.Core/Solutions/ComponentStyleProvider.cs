/*
 * Exposes the four component style lookups by forwarding each call unchanged to the injected
 * IComponentStyleDataAccess, adding no caching, filtering or validation of its own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.WorkView.Data.Solutions;
using Meldanix.WorkView.Solutions;

namespace Meldanix.WorkView.Core.Solutions;

internal class ComponentStyleProvider : IComponentStyleProvider
{
    private readonly IComponentStyleDataAccess _componentStyleDataAccess;

    public ComponentStyleProvider(
        IComponentStyleDataAccess componentStyleDataAccess)
    {
        // Rejecting a null dependency here means the forwarding members never have to check it.
        Guard.VerifyArgumentNotNull(componentStyleDataAccess, nameof(componentStyleDataAccess));

        _componentStyleDataAccess = componentStyleDataAccess;
    } //end constructor


    /// <summary>
    /// Results and any exceptions come straight from the data access layer; this class does not
    /// wrap or translate them.
    /// </summary>
    public ICoreObjectList<IComponentStyle> GetComponentStylesByPrimaryComponentID(string dataSourceName, long primaryComponentId) =>
        _componentStyleDataAccess.GetComponentStylesByPrimaryComponentID(dataSourceName, primaryComponentId);


    public ICoreObjectList<IComponentStyle> GetComponentStylesByTypeForPrimaryComponentID(string dataSourceName, long primaryComponentId, IEnumerable<ComponentType> componentTypes) =>
        _componentStyleDataAccess.GetComponentStylesByTypeForPrimaryComponentID(dataSourceName, primaryComponentId, componentTypes);


    public ICoreObjectList<IComponentStyle> GetComponentStylesByTypeList(string dataSourceName, IEnumerable<ComponentType> componentTypes) =>
        _componentStyleDataAccess.GetComponentStylesByTypeList(dataSourceName, componentTypes);


    public ICoreObjectList<IComponentStyle> GetComponentStylesByTypeForPrimaryComponentIDList(string dataSourceName, IEnumerable<long> primaryComponentIdList, IEnumerable<ComponentType> componentTypes) =>
        _componentStyleDataAccess.GetComponentStylesByTypeForPrimaryComponentIDList(dataSourceName, primaryComponentIdList, componentTypes);
} //end class

/*
 * Declares two builders that return a CompiledOperation rather than results: one for associated
 * objects, one for a user's inactive objects.
 */
using Meldanix.Data.Legacy;
using System.Collections.Generic;

using System;

namespace Meldanix.WorkView.Data
{
    internal interface IObjectQueryBuilder
    {
        CompiledOperation GetAssociatedObjects(IClass wvClass, IAttribute distinctAttribute, IAttribute whereAttribute, IEnumerable<IObject> inClauseObjects);
        CompiledOperation GetInactiveObjectsForUser(string userID, string inList, bool constrainByDate, DateTime date);
    }
}

/*
 * Stores an IApplication separately for each thread, starting as null.
 */
using System;

namespace Meldanix.WorkView.Core;

public static class WorkViewRequestContext
{
    [ThreadStatic]
    public static IApplication Application = null;
}

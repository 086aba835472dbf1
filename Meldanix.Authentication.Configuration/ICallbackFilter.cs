/*
 * A settable filter mode plus a read-only list property of URIs; callers can still add to or
 * remove from the returned list.
 */
namespace Meldanix.Authentication.Configuration
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;

    public interface ICallbackFilter
    {
        FilterMode Mode { get; set; }

        List<Uri> FilterUris { get; }
    }
}

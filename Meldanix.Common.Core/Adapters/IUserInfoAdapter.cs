/*
 * Declares the user details an adapter exposes: ID, user name, real name, display name and email
 * address.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Forms;

namespace Meldanix.Common.Core.Adapters
{
    public interface IUserInfoAdapter
    {
        long ID { get; }
        string Name { get; }
        string RealName { get; }
        string DisplayName { get; }
        string EmailAddress { get; }
    }
}

/*
 * A list of template user-group records with no members of its own.
 */
using System.Collections.Generic;

namespace Meldanix.DocumentComposition.Shared.Data
{
    public class TemplateUserGroupList : List<TemplateUserGroup>
    { }
}

/*
 * Defines one shared array of scope strings, including the OpenID Connect openid scope.
 */
namespace Meldanix.Core.Workflow.Tasks.ContentComposer
{
    public static class Constants
    {
        public static readonly string[] ContentComposerScopes = new string[] { "openid", "group", "profile.group", "iam.user-catalog.read" };
    }
}

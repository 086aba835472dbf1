/*
 * Validation strategy that subclasses implement, with a fallback that authenticates through a
 * freshly made TValidator.
 */
using Meldanix.Core.Security;

namespace Meldanix.Core.Authentication
{
    public abstract class FailoverValidationStrategy<TValidator>
    : IUserValidationStrategy where TValidator : IUserValidationStrategy, new()
    {
        public abstract CoreAuthnResult Authenticate(AuthenticationProperties authProps);

        /// <summary>
        /// Each call makes a new TValidator and marks its result as FailedOver.
        /// </summary>
        public virtual CoreAuthnResult FailOver(AuthenticationProperties authProps) {

            var backupManager = new TValidator();

            CoreAuthnResult Result = backupManager.Authenticate(authProps);

            Result.FailedOver = true;

            return Result;
        }
    }
}

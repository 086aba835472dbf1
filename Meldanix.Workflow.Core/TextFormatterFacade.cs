/*
 * Bundles five provider and service interfaces into one object marked for registration as a
 * singleton under ITextFormatterFacade, so a consumer can take a single dependency and reach each
 * of the five through get-only properties. The constructor checks each dependency, then stores it.
 */
using Meldanix.Providers;
using Meldanix.Workflow.Attributes;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Microsoft.Extensions.DependencyInjection;

namespace Meldanix.Workflow.Core
{
    /// <summary>
    /// As a singleton, this instance keeps the five injected references for as long as its
    /// container holds it.
    /// </summary>
    [DependencyInjected(ServiceLifetime.Singleton, typeof(ITextFormatterFacade))]
    [ExcludeFromUnitTestCodeCoverage("No value in unit testing facade as they only contain other DI'd interfaces")]
    internal class TextFormatterFacade : ITextFormatterFacade
    {
        public TextFormatterFacade(
            ICachedUserInfoProvider cachedUserInfoProvider,
            ISystemPropertiesProvider systemPropertiesProvider,
            IKeywordTypeProvider keywordTypeProvider,
            IPropertyBagProvider propertyBagProvider,
            IPropertyBagService propertyBagService)
        {
            // Every dependency is checked before any of them is stored.
            Guard.VerifyArgumentNotNull(cachedUserInfoProvider, "cachedUserInfoProvider", null);
            Guard.VerifyArgumentNotNull(systemPropertiesProvider, "systemPropertiesProvider", null);
            Guard.VerifyArgumentNotNull(keywordTypeProvider, "keywordTypeProvider", null);
            Guard.VerifyArgumentNotNull(propertyBagProvider, "propertyBagProvider", null);
            Guard.VerifyArgumentNotNull(propertyBagService, "propertyBagService", null);

            CachedUserInfoProvider = cachedUserInfoProvider;
            SystemPropertiesProvider = systemPropertiesProvider;
            KeywordTypeProvider = keywordTypeProvider;
            PropertyBagProvider = propertyBagProvider;
            PropertyBagService = propertyBagService;
        }

        /// <summary>
        /// These properties are get-only and are assigned only in the constructor, so the
        /// references never change after construction.
        /// </summary>
        public ICachedUserInfoProvider CachedUserInfoProvider { get; }
        public ISystemPropertiesProvider SystemPropertiesProvider { get; }
        public IKeywordTypeProvider KeywordTypeProvider { get; }
        public IPropertyBagProvider PropertyBagProvider { get; }
        public IPropertyBagService PropertyBagService { get; }
    }
}

/*
 * Keeps the licensing product catalogue in static lookup tables. One shared instance of this
 * dictionary maps each product type to its information record. Beside it, two-way maps link
 * product types to client and server product codes, a precedence graph ranks products, an implicit
 * table lists the product types each product carries along, and a mutual-exclusion table blocks
 * conflicting registrations. The public static methods only read, forwarding to these shared
 * instances. Entries are built through the private Add, which stores a record and returns a
 * PIFluent builder; chained builder calls fill that record and write code and precedence entries
 * into the same instance's maps.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.Concurrent;
using Meldanix.Common.Core;

namespace Meldanix.Core.License
{
    /// <summary>
    /// Dictionary from product type to its information record; the static methods read one shared
    /// instance of it rather than any instance a caller might create.
    /// </summary>
    public class ProductInformationMap : Dictionary<ProductType, ProductInformation>
    {
        /// <summary>
        /// Static fields are initialised in the order they are written, so this table exists before
        /// infomap and mutexmap are constructed.
        /// </summary>
        private static ImplicitProductMap implicitmap = new ImplicitProductMap();
        /// <summary>
        /// The single shared catalogue that every static lookup method below reads through its code
        /// maps and its dictionary entries.
        /// </summary>
        private static ProductInformationMap infomap = new ProductInformationMap();
        private static MutexProductMap mutexmap = new MutexProductMap();
        /// <summary>
        /// Two-way link between product types and client product codes; filled by PIFluent.Map
        /// (consumable) and PIFluent.Grants (not consumable).
        /// </summary>
        private readonly BiDirectionalMap<ClientProductCode> clientProductCodeMap;
        public const int DOC_DISTRIBUTION_BLOCK_SIZE = 250;
        /// <summary>
        /// Two-way link between product types and server product codes; filled only by the server
        /// overloads of PIFluent.Map, all of which record the codes as consumable.
        /// </summary>
        private readonly BiDirectionalMap<ServerProductCode> serverProductCodeMap;
        /// <summary>
        /// Ranking graph that compareProductTypes uses to order two product types that share a
        /// category.
        /// </summary>
        private readonly PrecedenceMap precedenceMap;
        /// <summary>
        /// Returns the product types mapped to client code c, in the order held in that code's
        /// list; with bOnlyConsumable set, types that were only granted the code are filtered out.
        /// </summary>
        public static IEnumerable<ProductType> GetSortedProductTypes(ClientProductCode c, bool bOnlyConsumable = false)
        {
            return infomap.clientProductCodeMap.GetProductTypes(c, bOnlyConsumable);
        }

        /// <summary>
        /// Returns the client codes linked to t, whether added as consumable or only granted, or an
        /// empty sequence if t has none.
        /// </summary>
        public static IEnumerable<ClientProductCode> GetClientProductCodes(ProductType t)
        {
            return infomap.clientProductCodeMap.GetProductCodes(t);
        }

        /// <summary>
        /// True when t has c among its client codes, whether the code was added with Map or only
        /// with Grants.
        /// </summary>
        public static bool DoesProductTypeSupportProductCode(ProductType t, ClientProductCode pc)
        {
            return infomap.clientProductCodeMap.DoesProductTypeSupportProductCode(t, pc);
        }

        /// <summary>
        /// Server-side counterpart of GetSortedProductTypes, without the consumable filter.
        /// </summary>
        public static IEnumerable<ProductType> GetProductTypes(ServerProductCode spc)
        {
            return infomap.serverProductCodeMap.GetProductTypes(spc);
        }

        /// <summary>
        /// Returns the server codes linked to t, or an empty sequence if t has none.
        /// </summary>
        public static IEnumerable<ServerProductCode> GetServerProductCodes(ProductType t)
        {
            return infomap.serverProductCodeMap.GetProductCodes(t);
        }

        /// <summary>
        /// Returns the product types that come with p from the implicit table, or an empty sequence
        /// for a product type that isn't a key there.
        /// </summary>
        public static IEnumerable<ProductType> GetImplicitProductTypes(ProductType p)
        {
            return implicitmap.GetImplicitProductTypes(p);
        }

        /// <summary>
        /// Never returns null: a product type missing from the catalogue gets a new record with the
        /// Base category and Default flags.
        /// </summary>
        public static ProductInformation GetProductInformation(ProductType productType)
        {
            ProductInformation pi = null;
            // TryGetValue leaves pi null on a miss, which the null-coalescing return relies on.
            infomap.TryGetValue(productType, out pi);
            // If there is no product info record, create a new one for the supplied product type, with the default category and default flags.
            return pi ?? new ProductInformation(productType, ProductCategory.Base, ProductFlag.Default);
        }
        public static ProductInformation GetProductInformation(string dataSourceName, ProductType productType)
        {
            return ProductInformationMap.GetProductInformation(productType);
        }

        /// <summary>
        /// Returns false when the workstation already holds any product listed as mutually
        /// exclusive with product, and reports that product through the out parameter.
        /// </summary>
        public static bool CanRegisterProductForWorkstation(ProductType product, Workstation workstation, out ProductType exclusivelyRegisteredProductType)
        {
            // Stays at this cast value whenever the method returns true, so callers should read
            // the out value only after a false result.
            exclusivelyRegisteredProductType = (ProductType)(-1);

            HashSet<ProductType> mutexproducts = null;
            // A product type with no entry in the mutual-exclusion table has no conflicts and can
            // always be registered.
            if (mutexmap.TryGetValue(product, out mutexproducts))
            {
				// The set is a HashSet, so when several conflicting products are registered, which
				// one is reported first is not defined by insertion order.
				foreach (var mutexproduct in mutexproducts)
				{
					// A non-null result is taken to mean the workstation already has a
					// registration of this exclusive product.
					var registrationMatching = workstation.RegisteredProducts.FindByProductType(mutexproduct);
					if (registrationMatching != null)
					{
						exclusivelyRegisteredProductType = registrationMatching.ProductType;
						return false;
					}
				}
			}
			return true;
        }

        /// <summary>
        /// Returns the exclusive set stored in the table itself, or an empty sequence when the
        /// product type has no entry.
        /// </summary>
        public static IEnumerable<ProductType> GetMutuallyExclusiveProducts(ProductType productType)
        {
            HashSet<ProductType> mutexproducts = null;
            mutexmap.TryGetValue(productType, out mutexproducts);
            return mutexproducts ?? Enumerable.Empty<ProductType>();
        }
        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so each product type can be entered only once;
        /// the returned builder then attaches codes, factories and precedence to the same record.
        /// </summary>
        private PIFluent Add(ProductType productType, ProductCategory category, ProductFlag flags)
        {
            ProductInformation p = new ProductInformation(productType, category, flags);
            this.Add(productType, p);
            return new PIFluent(this, p);
        }


        /// <summary>
        /// Comparison for sorting product lists: the lower ProductCategory value comes first, and
        /// precedence breaks ties. For example, categories 0 and 2 give 0 - 2 = -2, so a sorts
        /// before b.
        /// </summary>
        private int compareProductTypes(ProductType a, ProductType b)
        {
            // The indexer throws KeyNotFoundException for a type never passed to Add, so both
            // arguments must already be catalogued.
            int rv = (int) this[a].ProductCategory - (int) this[b].ProductCategory;
            if (rv != 0) return rv;
            // Returns -1 when a outranks b, 1 when b outranks a, and 0 when neither reaches the
            // other in the precedence graph.
            return precedenceMap.Diff(a, b);
        }

        /// <summary>
        /// Keeps two views of one relation in step: from each code to an ordered list of product
        /// types, and from each product type to its set of codes.
        /// </summary>
        private class BiDirectionalMap<ENUM>
        {
            /// <summary>
            /// One product type entry in a code's list, marking whether the code was added as
            /// consumable (Add) or only granted (Grants).
            /// </summary>
            private struct ProductTypeRec
            {
                public bool CanBeConsumed
                { get; set; }

                public ProductType PT
                { get; set; }
            }

            /// <summary>
            /// Lists keep insertion order until SortAll reorders them; that order is what
            /// GetProductTypes yields.
            /// </summary>
            private ConcurrentDictionary<ENUM, List<ProductTypeRec>> codeToType = new ConcurrentDictionary<ENUM, List<ProductTypeRec>>();
            /// <summary>
            /// SortedSet drops duplicate codes and orders them by the enum's underlying value.
            /// </summary>
            private ConcurrentDictionary<ProductType, SortedSet<ENUM>> typeToCode = new ConcurrentDictionary<ProductType, SortedSet<ENUM>>();

            /// <summary>
            /// Links codes to t without making them consumable, so GetProductTypes with
            /// bOnlyConsumable set skips t for these codes.
            /// </summary>
            public void Grants(ProductType t, params ENUM[] args)
            {
                addEntry(t, false, args);
            }

            public void Add(ProductType t, params ENUM[] args)
            {
                addEntry(t, true, args);
            }

            /// <summary>
            /// Each code is written to both dictionaries, so lookups in either direction see the
            /// same pairs.
            /// </summary>
            private void addEntry(ProductType t, bool bCanBeConsumed, params ENUM[] args)
            {
                foreach (var arg in args)
                {
                    // Creates the code set for t on first use and adds to it afterwards; a
                    // repeated code has no effect.
                    typeToCode.AddOrUpdate(t,
                        k => { return new SortedSet<ENUM> {arg}; },
                        (k, v) =>
                        {
                            v.Add(arg);
                            return v;
                        });

                    var rec = new ProductTypeRec
                    {
                        PT = t,
                        CanBeConsumed = bCanBeConsumed
                    };
                    // On the second and later links of a code, t is appended only if absent. The
                    // first record for a pair therefore keeps its consumable flag: after Add(t, X)
                    // then Grants(t, X), X still counts as consumable for t.
                    codeToType.AddOrUpdate(arg,
                        k => { return new List<ProductTypeRec> {rec}; },
                        (k, v) =>
                        {
                            if (!v.Exists((x) => { return x.PT == t; }))
                                v.Add(rec);
                            return v;
                        });
                }
            }

            // Return a collection of supported SORTED ProductTypes, for a supplied code.  The the order of the products in the collection is the order in which product types are appended in the code to type map.
            public IEnumerable<ProductType> GetProductTypes(ENUM c, bool bOnlyConsumable = false)
            {
                List<ProductTypeRec> productTypes = null;
                // TryGetValue leaves productTypes null for an unknown code, which both branches
                // turn into an empty sequence.
                codeToType.TryGetValue(c, out productTypes);
                if (bOnlyConsumable)
                {
                    // Where and Select are deferred, so the result reads the stored list when
                    // enumerated and reflects any later SortAll.
                    return productTypes == null
                        ? Enumerable.Empty<ProductType>()
                        : productTypes.Where((x) => { return x.CanBeConsumed; })
                            .Select((x) => { return x.PT; });
                }

                return productTypes == null
                    ? Enumerable.Empty<ProductType>()
                    : productTypes.Select((x) => { return x.PT; });
            }

            /// <summary>
            /// Returns the stored set itself rather than a copy, so callers share it with this map.
            /// </summary>
            public IEnumerable<ENUM> GetProductCodes(ProductType t)
            {
                SortedSet<ENUM> codes = null;
                typeToCode.TryGetValue(t, out codes);
                return codes ?? Enumerable.Empty<ENUM>();
            }

            public bool DoesProductTypeSupportProductCode(ProductType t, ENUM pc)
            {
                SortedSet<ENUM> codes = null;
                typeToCode.TryGetValue(t, out codes);
                // Comparing with true turns the null result for an unknown product type into
                // false.
                return codes?.Contains(pc) == true;
            }

            //Used to sort the product types to match the PIMap.
            public void SortAll(Comparison<ProductType> comp)
            {
                // Sorts every code's list in place with the supplied product comparison; the
                // product type sets are untouched.
                foreach (var productTypeRecs in codeToType.Values)
                {
                    // List.Sort is not stable, so types that compare equal may end up in any
                    // relative order.
                    productTypeRecs.Sort(new Comparison<ProductTypeRec>((a, b) => comp(a.PT, b.PT)));
                }
            }

        }

        /// <summary>
        /// PrecedenceMap
        /// 
        /// It’s needed when there are multiple licenses deployed, and there is not an explicit preference
        /// between them.  In that case the product type with the higher precedence is ordered first.
        /// </summary>
        private class PrecedenceMap
        {
            /// <summary>
            /// Directed edges from a product type to the types it directly outranks; transitive
            /// ranking is found by walking these edges.
            /// </summary>
            ConcurrentDictionary<ProductType, SortedSet<ProductType>> digraphs = new ConcurrentDictionary<ProductType, SortedSet<ProductType>>();

            /// <summary>
            /// Returns a new empty set for a type with no outgoing edges; the new set is not stored
            /// in digraphs.
            /// </summary>
            private SortedSet<ProductType> getLowerPrecedenceListFor(ProductType pt)
            {
                if (!digraphs.ContainsKey(pt))
                    return new SortedSet<ProductType>();
                return digraphs[pt];
            }

            // make sure we haven't got a circular reference (has to be a tree).
            private bool referencedAsLowerPrecedence(ProductType rootType, IEnumerable<ProductType> lowerprecedence)
            {
                if (lowerprecedence.Contains(rootType))
                    return true;

                foreach (var lowerp in lowerprecedence)
                {
                    if (referencedAsLowerPrecedence(rootType, getLowerPrecedenceListFor(lowerp)))
                        return true;
                }
                return false;
            }

            /// <summary>
            /// Transitive test. With A preferred over B and B over C, isHigherPrecedence(A, C)
            /// finds C in B's list one level down and returns true.
            /// </summary>
            private bool isHigherPrecedence(ProductType higher, ProductType lower)
            {
                return referencedAsLowerPrecedence(lower, getLowerPrecedenceListFor(higher));
            }

            /// <summary>
            /// Adds edges from t to each of args. The prior check rejects t itself in args and any
            /// arg that already reaches t: with A over B recorded, AddPrecedence(B, A) finds B
            /// below A and throws. Empty args adds nothing.
            /// </summary>
            public void AddPrecedence(ProductType t, params ProductType[] args)
            {
                //if we detect the root product type already in the tree, we have a circular reference.  because there are firm semantics on this
                //(precedence is asymmetric and transitive) then we want to make sure we don't have a tree that doesn't conform to these standards.
                //if we're here, it's a coding error.  throw.
                if (referencedAsLowerPrecedence(t, args))
                {
                    throw new InvalidLicensingException("A circular reference exists in the precedence map for ProductType " + t + ".  This is a coding error.");
                }

                //append the precedence for the root product type
                foreach (var pt in args)
                {
                    // Creates t's set on its first edge and adds to it afterwards; SortedSet
                    // ignores a repeated edge.
                    digraphs.AddOrUpdate(t, k => { return new SortedSet<ProductType> { pt }; }, (k,v) => { v.Add(pt); return v; });
                }
            }

            /// <summary>
            /// Negative means a sorts first, which puts the higher-ranked type ahead in an
            /// ascending sort.
            /// </summary>
            public int Diff(ProductType a, ProductType b)
            {
                if (isHigherPrecedence(a, b)) return -1;
                if (isHigherPrecedence(b, a)) return 1;
                return 0;
            }
        }

        /// <summary>
        /// Factory that builds a client license of type T with its parameterless constructor; the
        /// session and product arguments are not used.
        /// </summary>
        internal class SimpleClientLicenseFactory<T> : LicenseFactory<ClientLicenseBase> where T : ClientLicenseBase, new()
        {
            internal override ClientLicenseBase Create(Session session, Product product)
            {
                return new T();
            }
        }

        /// <summary>
        /// Server counterpart of SimpleClientLicenseFactory: a new T on each Create call.
        /// </summary>
        internal class SimpleServerLicenseFactory<T> : LicenseFactory<ServerLicense> where T : ServerLicense, new()
        {
            internal override ServerLicense Create(Session session, Product product)
            {
                return new T();
            }
        }

        /// <summary>
        /// Picks the license class per session: ConcurrentLicense when the session's authentication
        /// shares licenses, ConcurrentImmediateLicense otherwise.
        /// </summary>
        internal class ConcurrentWFWVLicenseFactory : LicenseFactory<ClientLicenseBase>
        {
            internal override ClientLicenseBase Create(Session session, Product product)
            {
                return session.Authentication.ShareLicenses
                    ? (ClientLicenseBase) new ConcurrentLicense()
                    : new ConcurrentImmediateLicense();
            }
        }

        /// <summary>
        /// Chainable builder tied to one information record and its owning map; each call changes
        /// that record or the map's shared code and precedence maps, then returns the same builder.
        /// </summary>
        private class PIFluent
        {
            public PIFluent(ProductInformationMap m, ProductInformation pi)
            {
                PIMap = m;
                PI = pi;
            }

            private ProductInformationMap PIMap { get; set; }
            private ProductInformation PI { get; set; }

            /// <summary>
            /// Sets the record's client factory, replacing any earlier one, and links the codes to
            /// the product as consumable.
            /// </summary>
            public PIFluent Map(LicenseFactory<ClientLicenseBase> factory, params ClientProductCode[] args)
            {
                PI.ClientLicenseFactory = factory;
                PIMap.clientProductCodeMap.Add(PI.ProductType, args);
                return this;
            }

            /// <summary>
            /// Shorthand that wraps LICENSECLASS in a SimpleClientLicenseFactory.
            /// </summary>
            public PIFluent Map<LICENSECLASS>(params ClientProductCode[] args) where LICENSECLASS : ClientLicenseBase, new()
            {
                return Map(new SimpleClientLicenseFactory<LICENSECLASS>(), args);
            }

            /// <summary>
            /// Links client codes without changing the client factory; the codes are marked as not
            /// consumable for this product.
            /// </summary>
            public PIFluent Grants(params ClientProductCode[] args)
            {
                PIMap.clientProductCodeMap.Grants(PI.ProductType, args);
                return this;
            }

            /// <summary>
            /// Sets the record's server factory, replacing any earlier one, and links the server
            /// codes to the product.
            /// </summary>
            public PIFluent Map(LicenseFactory<ServerLicense> factory, params ServerProductCode[] args)
            {
                PI.ServerLicenseFactory = factory;
                PIMap.serverProductCodeMap.Add(PI.ProductType, args);
                return this;
            }

            public PIFluent Map<LICENSECLASS>(params ServerProductCode[] args) where LICENSECLASS : ServerLicense, new()
            {
                return Map(new SimpleServerLicenseFactory<LICENSECLASS>(), args);
            }

            /// <summary>
            /// Links server codes and sets the record's server factory to null, clearing any
            /// factory set by an earlier call.
            /// </summary>
            public PIFluent Map(params ServerProductCode[] args)
            {
                return Map((LicenseFactory<ServerLicense>)null, args);
            }


            /// <summary>
            /// Replaces the record's emergency access list with a new list built from args.
            /// </summary>
            public PIFluent EmergencyAccess(params ProductType[] args)
            {
                PI.EmergencyAccess = new List<ProductType>(args);
                return this;
            }

            public PIFluent BlockSize(long blocksize)
            {
                PI.BlockSize = blocksize;
                return this;
            }

            /// <summary>
            /// Records that this product outranks each of args; throws InvalidLicensingException if
            /// that would form a cycle.
            /// </summary>
            public PIFluent PreferOver(params ProductType[] args)
            {
                PIMap.precedenceMap.AddPrecedence(PI.ProductType, args);
                return this;
            }
        }

        /// <summary>
        /// Maps a product type to the set of product types it carries along. One set instance is
        /// stored under three keys, so changing a set returned by a lookup changes it for all
        /// three.
        /// </summary>
        private class ImplicitProductMap : Dictionary<ProductType, HashSet<ProductType>>
        {
            public ImplicitProductMap()
            {
                // Every entry in this set, named or numeric, also appears in
                // legacyImplicitFlagNonLimited below.
                var legacyImplicitFlagCodes = new HashSet<ProductType>
                {
                    ProductType.DesktopApp,
                    ProductType.OnBaseClientMobileSupervisoryApp,
                    ProductType.OnBaseClientMobileDocumentGeneration,
                    ProductType.OnBaseDocuSign,
                    ProductType.EPRelationshipTaggingProperties,
                    ProductType.EPDisplayContentProperties,
                    ProductType.ContentManagement,
                    ProductType.OnBaseAccessClientProductivity,
                    ProductType.OnBaseAccessClientProductivityDisconnected,
                    ProductType.OnBaseClientMobileInteractiveContentManagement,
                    ProductType.EPFlexKeywords,
                    ProductType.HealthcareCapture,
                    ProductType.ElectronicSignatureDesktop,
                    ProductType.Capture,
                    ProductType.ClientPoint,
                    ProductType.LinkAccess,
                    ProductType.OnBasePublicAccessModule,
                    ProductType.PublicAccessModuleForOnBase,
                    ProductType.DataIntegration,
                    ProductType.OnBaseClouldToolsProcessing,
                    ProductType.OnBaseClouldToolsProcessingSecurity,
                    ProductType.OnBaseToolbox,
                    ProductType.DocumentDistribution,
                    ProductType.ClientDocumentGenerationBatch,
                    ProductType.EPDocumentGenerationInstance,
                    ProductType.ClientWorkviewReportDesignerv4,
                    ProductType.ClientFrameworkReportDesignerv4,
                    ProductType.EPDocumentGenerationBatch,
                    ProductType.EPOutboundRecords,
                    ProductType.IntegratedDocumentGenerationViaWorkViewStation,
                    ProductType.IntegratedDocumentGenerationViaStandaloneWorkViewStation,
                    ProductType.IntegratedDocumentGenerationViaFrameworkStation,
                    ProductType.EPOutboundMail,
                    ProductType.OnBaseEmailConnector,
                    ProductType.GenericIndexingInterface,
                    ProductType.StandardGenericIndexingInterface,
                    ProductType.AdvancedGenericIndexingInterface,
                    ProductType.BarCodeRecognition,
                    ProductType.ClientBarCodeAdmin,
                    ProductType.CloudIndexing,
                    ProductType.ClientSearch,
                    ProductType.ClientSearchDisconnected,
                    ProductType.ClientDataInterfaceAdmin,
                    ProductType.EPInterface,
                    ProductType.ClientWorkflow,
                    ProductType.DocuSignService,
                    ProductType.DocuSignDesktopChanges,
                    ProductType.WorkflowAgent,
                    ProductType.OnBaseNotificationAgent3,
                    ProductType.WorkflowInterface,
                    ProductType.WorkflowIrregularIntervalTimer,
                    (ProductType)611,
                    (ProductType)697,
                    (ProductType)499,
                    (ProductType)29,
                    (ProductType)538,
                    (ProductType)322,
                    (ProductType)338,
                    (ProductType)10,
                    (ProductType)339,
                    (ProductType)597,
                    (ProductType)187,
                    (ProductType)44,
                    (ProductType)425,
                    (ProductType)663,
                    (ProductType)243,
                    (ProductType)244,
                    (ProductType)241,
                    (ProductType)596,
                    (ProductType)386,
                    (ProductType)301,
                    (ProductType)409,
                    (ProductType)559,
                    (ProductType)220,
                    (ProductType)475,
                    (ProductType)744,
                    (ProductType)106,
                    (ProductType)783,
                    (ProductType)138,
                    (ProductType)26,
                    (ProductType)406,
                    (ProductType)117
                };

                var legacyImplicitFlagNonLimited = new HashSet<ProductType>
                {
                    ProductType.DesktopApp,
                    ProductType.OnBaseClientMobileSupervisoryApp,
                    ProductType.OnBaseClientMobileDocumentGeneration,
                    ProductType.OnBaseDocuSign,
                    ProductType.EPRelationshipTaggingProperties,
                    ProductType.EPDisplayContentProperties,
                    ProductType.HealthcareProductShowcase,
                    ProductType.ContentManagement,
                    ProductType.OnBaseAccessClientProductivity,
                    ProductType.OnBaseAccessClientProductivityDisconnected,
                    (ProductType)328,
                    (ProductType)263,
                    ProductType.OnBaseClientMobileInteractiveContentManagement,
                    ProductType.EPFlexKeywords,
                    (ProductType)218,
                    ProductType.HealthcareCapture,
                    (ProductType)537,
                    ProductType.Capture,
                    ProductType.ClientPoint,
                    (ProductType)214,
                    (ProductType)410,
                    ProductType.LinkAccess,
                    ProductType.OnBasePublicAccessModule,
                    ProductType.PublicAccessModuleForOnBase,
                    ProductType.DataIntegration,
                    ProductType.ElectronicSignatureDesktop,
                    ProductType.OnBaseClouldToolsProcessing,
                    (ProductType)198,
                    ProductType.OnBaseClouldToolsProcessingSecurity,
                    (ProductType)426,
                    (ProductType)51,
                    ProductType.OnBaseToolbox,
                    (ProductType)180,
                    ProductType.DocumentDistribution,
                    (ProductType)725,
                    (ProductType)726,
                    ProductType.ClientDocumentGenerationBatch,
                    ProductType.EPDocumentGenerationInstance,
                    (ProductType)278,
                    (ProductType)316,
                    (ProductType)17,
                    ProductType.ClientWorkviewReportDesignerv4,
                    ProductType.ClientFrameworkReportDesignerv4,
                    ProductType.EPDocumentGenerationBatch,
                    ProductType.EPOutboundRecords,
                    ProductType.IntegratedDocumentGenerationViaWorkViewStation,
                    ProductType.IntegratedDocumentGenerationViaStandaloneWorkViewStation,
                    ProductType.IntegratedDocumentGenerationViaFrameworkStation,
                    ProductType.EPOutboundMail,
                    ProductType.OnBaseEmailConnector,
                    ProductType.GenericIndexingInterface,
                    ProductType.StandardGenericIndexingInterface,
                    ProductType.AdvancedGenericIndexingInterface,
                    ProductType.BarCodeRecognition,
                    (ProductType)491,
                    (ProductType)70,
                    ProductType.ClientBarCodeAdmin,
                    ProductType.CloudIndexing,
                    ProductType.ClientSearch,
                    ProductType.ClientSearchDisconnected,
                    ProductType.ClientDataInterfaceAdmin,
                    ProductType.EPInterface,
                    ProductType.ClientWorkflow,
                    ProductType.DocuSignService,
                    ProductType.DocuSignDesktopChanges,
                    ProductType.WorkflowAgent,
                    ProductType.OnBaseNotificationAgent3,
                    ProductType.WorkflowInterface,
                    ProductType.WorkflowIrregularIntervalTimer,
                    (ProductType)611,
                    (ProductType)697,
                    (ProductType)499,
                    (ProductType)29,
                    (ProductType)538,
                    (ProductType)322,
                    (ProductType)338,
                    (ProductType)10,
                    (ProductType)339,
                    (ProductType)597,
                    (ProductType)187,
                    (ProductType)44,
                    (ProductType)425,
                    (ProductType)663,
                    (ProductType)792,
                    (ProductType)95,
                    (ProductType)146,
                    (ProductType)243,
                    (ProductType)244,
                    (ProductType)241,
                    (ProductType)596,
                    (ProductType)386,
                    (ProductType)301,
                    (ProductType)409,
                    (ProductType)559,
                    (ProductType)220,
                    (ProductType)475,
                    (ProductType)535,
                    (ProductType)363,
                    (ProductType)744,
                    (ProductType)106,
                    (ProductType)783,
                    (ProductType)138,
                    (ProductType)26,
                    (ProductType)620,
                    (ProductType)291,
                    (ProductType)406,
                    (ProductType)117
                };

                // Differs from legacyImplicitFlagNonLimited by a few numeric entries in each
                // direction, so neither set contains the other.
                var commonImplicitFlagNonLimited = new HashSet<ProductType>
                {
                    ProductType.DesktopApp,
                    ProductType.OnBaseClientMobileSupervisoryApp,
                    ProductType.OnBaseClientMobileDocumentGeneration,
                    ProductType.OnBaseDocuSign,
                    ProductType.EPRelationshipTaggingProperties,
                    ProductType.EPDisplayContentProperties,
                    ProductType.HealthcareProductShowcase,
                    ProductType.ContentManagement,
                    ProductType.OnBaseAccessClientProductivity,
                    ProductType.OnBaseAccessClientProductivityDisconnected,
                    (ProductType)328,
                    (ProductType)263,
                    ProductType.OnBaseClientMobileInteractiveContentManagement,
                    ProductType.EPFlexKeywords,
                    (ProductType)218,
                    ProductType.HealthcareCapture,
                    (ProductType)537,
                    (ProductType)468,
                    ProductType.Capture,
                    ProductType.ClientPoint,
                    (ProductType)214,
                    (ProductType)410,
                    ProductType.LinkAccess,
                    ProductType.OnBasePublicAccessModule,
                    ProductType.PublicAccessModuleForOnBase,
                    ProductType.DataIntegration,
                    ProductType.ElectronicSignatureDesktop,
                    ProductType.OnBaseClouldToolsProcessing,
                    (ProductType)198,
                    ProductType.OnBaseClouldToolsProcessingSecurity,
                    (ProductType)426,
                    (ProductType)51,
                    ProductType.OnBaseToolbox,
                    (ProductType)180,
                    ProductType.DocumentDistribution,
                    (ProductType)725,
                    (ProductType)726,
                    ProductType.ClientDocumentGenerationBatch,
                    ProductType.EPDocumentGenerationInstance,
                    (ProductType)278,
                    (ProductType)316,
                    (ProductType)17,
                    ProductType.ClientWorkviewReportDesignerv4,
                    ProductType.ClientFrameworkReportDesignerv4,
                    ProductType.EPDocumentGenerationBatch,
                    ProductType.EPOutboundRecords,
                    ProductType.IntegratedDocumentGenerationViaWorkViewStation,
                    ProductType.IntegratedDocumentGenerationViaStandaloneWorkViewStation,
                    ProductType.IntegratedDocumentGenerationViaFrameworkStation,
                    ProductType.EPOutboundMail,
                    ProductType.OnBaseEmailConnector,
                    ProductType.GenericIndexingInterface,
                    ProductType.StandardGenericIndexingInterface,
                    ProductType.AdvancedGenericIndexingInterface,
                    ProductType.BarCodeRecognition,
                    (ProductType)491,
                    (ProductType)70,
                    ProductType.ClientBarCodeAdmin,
                    ProductType.CloudIndexing,
                    ProductType.ClientSearch,
                    ProductType.ClientSearchDisconnected,
                    ProductType.ClientDataInterfaceAdmin,
                    ProductType.EPInterface,
                    ProductType.ClientWorkflow,
                    ProductType.DocuSignService,
                    ProductType.DocuSignDesktopChanges,
                    ProductType.WorkflowAgent,
                    ProductType.OnBaseNotificationAgent3,
                    ProductType.WorkflowInterface,
                    ProductType.WorkflowIrregularIntervalTimer,
                    (ProductType)611,
                    (ProductType)697,
                    (ProductType)499,
                    (ProductType)29,
                    (ProductType)538,
                    (ProductType)322,
                    (ProductType)338,
                    (ProductType)10,
                    (ProductType)339,
                    (ProductType)597,
                    (ProductType)187,
                    (ProductType)44,
                    (ProductType)425,
                    (ProductType)663,
                    (ProductType)792,
                    (ProductType)95,
                    (ProductType)146,
                    (ProductType)243,
                    (ProductType)244,
                    (ProductType)241,
                    (ProductType)596,
                    (ProductType)386,
                    (ProductType)301,
                    (ProductType)409,
                    (ProductType)559,
                    (ProductType)220,
                    (ProductType)475,
                    (ProductType)535,
                    (ProductType)363,
                    (ProductType)744,
                    (ProductType)106,
                    (ProductType)783,
                    (ProductType)138,
                    (ProductType)26,
                    (ProductType)620,
                    (ProductType)295,
                    (ProductType)469,
                    (ProductType)568,
                    (ProductType)689,
                    (ProductType)701,
                    (ProductType)764,
                    (ProductType)406,
                    (ProductType)117
                };

                // The base, Instance and Node variants of each product share one set;
                // Dictionary.Add would throw if a key were repeated.
                Add(ProductType.ClientRequestForm, legacyImplicitFlagCodes);
                Add(ProductType.ClientPluginDeveloper, legacyImplicitFlagNonLimited);
                Add(ProductType.ContentDuplicateDetection, commonImplicitFlagNonLimited);
                Add(ProductType.ClientRequestFormInstance, legacyImplicitFlagCodes);
                Add(ProductType.ClientPluginDeveloperInstance, legacyImplicitFlagNonLimited);
                Add(ProductType.ContentDuplicateDetectionInstance, commonImplicitFlagNonLimited);
                Add(ProductType.ClientRequestFormNode, legacyImplicitFlagCodes);
                Add(ProductType.ClientPluginDeveloperNode, legacyImplicitFlagNonLimited);
                Add(ProductType.ContentDuplicateDetectionNode, commonImplicitFlagNonLimited);
            }

            public IEnumerable<ProductType> GetImplicitProductTypes(ProductType p)
            {
                HashSet<ProductType> productTypes = null;
                // TryGetValue leaves productTypes null for an unknown key, and the return turns
                // that into an empty sequence.
                TryGetValue(p, out productTypes);
                return productTypes ?? Enumerable.Empty<ProductType>();
            }
        }

        /// <summary>
        /// Maps each product type to the set of product types that cannot be registered on the same
        /// workstation alongside it.
        /// </summary>
        private class MutexProductMap : Dictionary<ProductType, HashSet<ProductType>>
        {
            /// <summary>
            /// Makes every argument exclusive with every other: arguments (A, B, C) give A to {B,
            /// C}, B to {A, C} and C to {A, B}. Repeated calls add to existing sets.
            /// </summary>
            private void addProductTypeToMutuallyExclusiveProductMap(params ProductType[] args)
            {
                foreach (var p in args)
                {
                    HashSet<ProductType> test = null;
                    if (!TryGetValue(p, out test))
                    {
                        test = new HashSet<ProductType>();
                        Add(p, test);
                    }

                    // The inequality test keeps a type out of its own set, even when it appears
                    // more than once in args.
                    for (var i = 0; i < args.Length; i++)
                    {
                        if (args[i] != p)
                            test.Add(args[i]);
                    }
                }
            }
        }
    }
}

/*
 * Holds the strategy list that derived constructors fill and turns it into one initialization
 * package element keyed "ip". Initialize first checks view permission, logs the view and writes
 * the viewer type under "vdp". It then runs each strategy in list order, storing each result under
 * that strategy's name. The first failing strategy stops the run and leaves an "ie" error entry
 * beside the results gathered so far.
 */
namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Initializers;

using Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces;
using Meldanix.Common.Core.Model.Document;
using Meldanix.Localization;
using Meldanix.Logging;
using Meldanix.Public;
using Meldanix.Types;
using System;
using System.Collections.Generic;
using MeldanixElement = Meldanix.Types.Element;
using Unity = Meldanix.Common.Core.Canvas.UnityViewerType;

/// <summary>
/// The common base class that all document viewer initializers must inherit from.
/// </summary>
public abstract class InitializerBase
{
    private readonly InitializationStrategyDataProvider _dataProvider;
    private readonly DocumentViewerProviderContext _providerContext;

    /// <summary>
    /// A <see cref="Unity"/> value that identifies the type of document that the Image Viewer control will display.
    /// </summary>
    public abstract Unity UnityViewerType { get; }

    /// <summary>
    /// The list of strategies to run when initializing the viewer.
    /// </summary>
    public List<IInitializerStrategy> Strategies { get; private set; }

	/// <summary>
	/// Public constructor
	/// </summary>
	/// <param name="dataProvider">Datasource for document data</param>
	/// <param name="providerContext">Providers implementing document viewer features</param>
    protected InitializerBase(InitializationStrategyDataProvider dataProvider, DocumentViewerProviderContext providerContext)
    {
        Guard.VerifyArgumentNotNull(dataProvider, nameof(dataProvider));
        Guard.VerifyArgumentNotNull(providerContext, nameof(providerContext));

        _dataProvider = dataProvider;
        _providerContext = providerContext;

        // Created here so that derived constructors, which run after this one, can append to it.
        Strategies = new List<IInitializerStrategy>();
    }
    /// <summary>
    /// Executes the list of strategies individually.
    /// </summary>
    /// <returns>A populated initialization package.</returns>
    public MeldanixElement Initialize()
    {
        MeldanixElement initPackage = new MeldanixElement("ip");

        var permissionProvider = _providerContext.PermissionProvider;
        IDocument document = _dataProvider.Rendition.Document;

        // Without view permission, the package holds only the "ie" error: no view is logged and no
        // strategy runs.
        if (!permissionProvider.HasPermissions(document, DocumentPrivilege.View))
        {
            AddError(initPackage, string.Empty, Strings.GetString("STR_UC_NOVIEWPERMISSION"));
            return initPackage;
        }

        _providerContext.LoggingProvider.LogDocumentView(_dataProvider.Rendition);

        var viewerType = new ViewerDisplayPropertiesModel
        {
            ViewerType = UnityViewerType,
        };
        // Written before the loop, so a strategy whose Name is "vdp" hits the duplicate check and
        // throws.
        initPackage["vdp"] = viewerType.BackingElement;

        foreach (var strategy in Strategies)
        {
            string strategyName = strategy.Name;
            Guard.StringIsNotNullOrEmpty(strategyName, nameof(strategyName));

            // This check and the name guard sit outside the try, so a duplicate or empty name
            // propagates to the caller instead of becoming an error entry.
            if (initPackage.ContainsProperty(strategyName))
            {
                throw new InvalidOperationException($"The Initialization Package already contains a '{strategyName}' property."
                    + "  Replacing existing properties in the Initialization Package is not allowed");
            }

            try
            {
                // A null result fails the guard inside the try and is reported like any other
                // failure.
                var strategyCompenents = strategy.Execute(_dataProvider);
                Guard.VerifyArgumentNotNull(strategyCompenents, nameof(strategyCompenents));

                initPackage[strategyName] = strategyCompenents.BackingElement;
            }
            catch (MeldanixException he)
            {
                AddError(initPackage, he.ErrorCode, he.Message);
                DiagnosticsLogger.WriteError(he);
                // Example: with strategies A, B and C, if B throws, the package keeps vdp, A and
                // ie, and C never runs.
                break;
            }
            catch (Exception e)
            {
                AddError(initPackage, string.Empty, e.Message);
                DiagnosticsLogger.WriteError(e);
                break;
            }
        }

        return initPackage;
    }

    private static void AddError(IElement element, string errorCode, string message)
    {
        // Each run adds at most one "ie" entry, because every path that calls this either returns
        // or breaks right after.
        var ip = new DocumentViewerErrorModel(errorCode, message);
        element.Properties.Add("ie", ip.BackingElement);
    }
}

/*
 * Defines one unit of viewer initialization: Execute turns the shared data provider into a model,
 * and Name identifies the strategy.
 */
using Meldanix.Common.Core;

namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces
{
    public interface IInitializerStrategy
    {
        ModelBase Execute(InitializationStrategyDataProvider dataProvider);

        string Name { get; }
    }
}

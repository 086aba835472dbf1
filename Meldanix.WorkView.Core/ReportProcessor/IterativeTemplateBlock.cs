using Meldanix.Common;
#if NETCOREAPP
#endif

namespace Meldanix.WorkView.Core.ReportProcessor
{
    /// <summary>Base class for template blocks that iterate over a set of source objects.</summary>
    internal abstract class IterativeTemplateBlock : TemplateBlock
    {
        protected TemplateBlockList _totals = null;
        protected TemplateBlockList _header = null;
        protected ControlBreakSet _controlBreaks = null;
        protected abstract object GetNextObject();
        // Return true from InitializeIteration if you want the StopAfter to take effect.
        // If this returns false, then iterating over the template will not be bound
        // by the StopAfter value. This is primarily done for the Email command since the
        // iteration is done on the source list, so for results rowsourced sources
        // we have to tell the ResultsSet object to stop after x results.
        protected abstract bool InitializeIteration(object sourceObject);
        protected abstract bool ShutdownIteration();

        internal IterativeTemplateBlock(Meldanix.WorkView.Internal.IMacroStringManagerFactory macroStringManagerFactory, TemplateBlock parent = null, string text = "")
            : base(macroStringManagerFactory, parent, text)
        {

        }

        internal IterativeTemplateBlock(TemplateBlock parent, MacroType type, string blockDetail) :
            base(parent, type, blockDetail)
        {
        }

        // Find all totals and headers and bind and Aggregates variables to control break blocks
        protected void initializeIteratorBlocks()
        {
            // In case we totals is already initialized we're guessing this is a repeat execution of an Email (the membername or pathname
            // used didn't have a [] assigned). Don't reinitialize or we'll lose the cached template.
            // This assumes that we wouldn't need to reinitialize the ControlBreaks and assume that's fine.
            if (_totals == null)
            {
                // Extract all totals blocks now
                GetComponentsOfType(MacroType.Aggregate);
                _totals = ExtractTotalOrFooterBlock();

                // Extract all headers and bind to control breaks
                _header = ExtractComponentsOfType(MacroType.Header);

                // Extract all control breaks from the template and bind to the object set
                TemplateBlockList controlBreakList = ExtractComponentsOfType(MacroType.ControlBreak);
                _controlBreaks = new ControlBreakSet(_rptProcessor, sbCurrent);
                foreach (TemplateBlock tb in controlBreakList)
                {
                    ControlBreakBlock cb = tb as ControlBreakBlock;
                    _controlBreaks.Add(cb);

                    // Foreach control break, bind all Aggregate variables to it.
                    foreach (Variable v in _variables.Values)
                    {
                        if (v is AggregateVariable)
                        {
                            AggregateVariable av = v as AggregateVariable;
                            // Variable has reference to object, copy
                            cb.AddVariable((av.Clone()) as AggregateVariable);
                        }
                    }
                }
            }
        }

        /// <summary>Iterates over the source object and executes the block for each item.</summary>
        /// <param name="sourceObject">The source object to iterate over.</param>
        protected internal override void Execute(object sourceObject)
        {
            // Do initialization the first time execution is called, not at parse time
            if (_totals == null)
            {
                initializeIteratorBlocks();
            }

            if (_controlBreaks != null)
            {
                _controlBreaks.Reset();
            }

            _iterationCount = 0;
            try
            {
                InitializeIteration(sourceObject);
                object objNext = GetNextObject();
                bool bHeader = true;
                while (objNext != null)
                {
                    // Execute Header after we know we have a valid rowset
                    if (bHeader)
                    {
                        bHeader = false;
                        if (_header != null)
                        {
                            _header.Execute(sourceObject);
                        }
                    }

                    // Aggregate data has to be processed before execution, this
                    // way Section-specific Totals have processed data before each
                    // pass.
                    if (_controlBreaks != null)
                    {
                        _controlBreaks.CheckForBreaks(objNext);
                    }
                    else if (_aggregates.Count > 0)
                    {
                        Aggregate(objNext);
                    }

                    _iterationCount++;

                    executeComponents(objNext);

                    objNext = GetNextObject();
                }

                // FooterOrTotal must be executed last
                if (_controlBreaks != null)
                {
                    _controlBreaks.ExecuteFinalFooters();
                }

                if (_totals != null)
                {
                    _totals.Execute(sourceObject);
                }
            }
            finally
            {
                ShutdownIteration();
            }
        }

        private void Aggregate(object obj)
        {
            foreach (Variable v in _variables.Values)
            {
                AggregateVariable av = v as AggregateVariable;
                if (av != null)
                {
                    av.Aggregate(obj);
                }
            }
        }
    }//EOF class IterativeTemplateBlock
}//EOF namespace Meldanix.WorkView.Core.ReportProcessor

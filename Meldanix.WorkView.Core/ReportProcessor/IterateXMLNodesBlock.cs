/*
 * Runs child components once for each XML node selected by the XPath in the block detail, with
 * control-break handling and a totals block. On the first Execute it prepares the aggregate
 * components and extracts the totals block. It also moves the control-break child blocks into a
 * ControlBreakSet and gives each one a clone of every aggregate variable of this block. Each
 * execution then resets the breaks, checks them before every node, counts the node and runs the
 * children. After the loop it emits the final footers and runs the totals block.
 */
using System;
using System.Xml;

namespace Meldanix.WorkView.Core.ReportProcessor
{
    internal class IterateXMLNodesBlock : TemplateBlock
    {
        private TemplateBlockList _totals = null;
        private ControlBreakSet _controlBreaks = null;

        internal IterateXMLNodesBlock(TemplateBlock parent, string filterSpec) : base(parent, MacroType.IterateXMLNodes, filterSpec)
        {
            MaintainsDataCount = true;
            // The trimmed block detail is the XPath expression passed to SelectNodes.
            _blockDetail = _blockDetail.Trim();
        }

        protected internal override void Execute(object sourceObject)
        {
            // Setup happens once, while _totals is still null; later executions reuse the stored
            // totals block and control breaks.
            if (_totals == null)
            {
                //Get aggregate components
                GetComponentsOfType(MacroType.Aggregate);

                //Extract the totals
                _totals = ExtractTotalOrFooterBlock();

                //Handle the control break elements
                TemplateBlockList breaks = ExtractComponentsOfType(MacroType.ControlBreak);

                //Initialize the control breaks
                _controlBreaks = new ControlBreakSet(_rptProcessor, sbCurrent);
                foreach (TemplateBlock componentBlock in breaks)
                {
                    ControlBreakBlock controlBreakBlock = componentBlock as ControlBreakBlock;

                    //Add the block to the set and give it a copy of the variables we contain
                    _controlBreaks.Add(controlBreakBlock);
                    foreach (Variable variable in _variables.Values)
                    {
                        if (variable is AggregateVariable)
                        {
                            AggregateVariable agVar = variable as AggregateVariable;
                            // Each break gets its own clone, so it keeps aggregates separate from
                            // this block's variables and from the other breaks.
                            controlBreakBlock.AddVariable(agVar.Clone() as AggregateVariable);
                        }
                    }
                }
            }

            // Reset on every execution so that break state from an earlier run does not carry
            // over.
            if (_controlBreaks != null)
            { _controlBreaks.Reset(); }

            XmlNodeList nodeList = null;
            if (sourceObject is XmlDocument)
            {
                (sourceObject as XmlDocument).XmlResolver = null;
                // XmlResolver is set to null on the document before its nodes are selected.
                nodeList = (sourceObject as XmlDocument).SelectNodes(_blockDetail);
            }
            else
            {
                if (sourceObject is XmlNode)
                {
                    nodeList = (sourceObject as XmlNode).SelectNodes(_blockDetail);
                }
            }

            foreach (XmlNode node in nodeList)
            {
                //Check control breaks
                if (_controlBreaks != null)
                {
                    // Breaks are checked against the node before that node's components run.
                    _controlBreaks.CheckForBreaks(node);
                }

                //Execute the node
                _iterationCount++;
                executeComponents(node);
            }

            //Execute any final footers
            if (_controlBreaks != null)
            {
                _controlBreaks.ExecuteFinalFooters();
            }

            //Totals
            if (_totals != null)
            {
                // The totals block receives the original source object, not a node.
                _totals.Execute(sourceObject);
            }
        }
    }
}

namespace Meldanix.PlatterManagement.Core.Processors.S3DGAnalysis
{
    /// <summary>
    /// A factory used to instantiate S3DGAnalysis Processors.  While services should make these themselves,
    /// this factory allows Processor instances to be given the environment setting that say they can run
    /// and passed around between methods/objects and function correctly.
    /// </summary>
    internal class S3DGProcessingPartFactory : IS3DGProcessingPartFactory
    {
        private readonly IPMSessionContext _context;
        
        public S3DGProcessingPartFactory(IPMSessionContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Each call builds a new part with the shared context; nothing is cached here.
        /// </summary>
        public IS3DGProcessingPart GetRuleProcessingPart()
        {
            return new RuleProcessingPart(_context);
        }

        public IS3DGProcessingPart GetJobPreparationPart()
        {
            return new JobPreparationPart(_context);
        }

        public IS3DGProcessingPart GetJobProcessingPart()
        {
            return new JobProcessingPart(_context);
        }

        public IS3DGProcessingPart GetJobCleanupPart()
        {
            return new JobCleanupPart(_context);
        }
    }
}

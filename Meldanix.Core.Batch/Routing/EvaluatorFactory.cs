/*
 * Turns a stored Evaluator record into the IEvaluator decorator that runs its routing test,
 * choosing by the record's Type. Each decorator wraps the same record and reads its IDs and values
 * from it.
 */
using Meldanix.Common.Core;

namespace Meldanix.Core.Batch.Routing
{
    internal static class EvaluatorFactory
    {
        public static IEvaluator Create(Evaluator evaluatorBase)
        {
            // The Type is read before any decorator's null guard runs, so a null evaluatorBase
            // throws NullReferenceException here.
            switch (evaluatorBase.Type)
            {
                case EvaluatorType.DocumentStatus:
                    // A negative ValueID, such as -1, skips the status comparison and gives a
                    // decorator that passes every document.
                    if (evaluatorBase.ValueID < 0)
                    {
                        return new DefaultEvaluatorDecorator(evaluatorBase);
                    }

                    return new DocumentStatusEvaluatorDecorator(evaluatorBase);
                case EvaluatorType.DocumentType:
                    return new DocumentTypeEvaluatorDecorator(evaluatorBase);

                case EvaluatorType.NotDocumentType:
                    return new NotDocumentTypeEvaluatorDecorator(evaluatorBase);

                case EvaluatorType.Keyword:
                    return new KeywordEvaluatorDecorator(evaluatorBase);

                case EvaluatorType.KeywordConditional:
                    return new KeywordConditionalEvaluatorDecorator(evaluatorBase);

                case EvaluatorType.MultiKeywordType:
                    return new MultiKeywordTypeEvaluator(evaluatorBase);

                case EvaluatorType.AdHoc:
                    return new AdHocEvaluatorDecorator(evaluatorBase);

                case EvaluatorType.FileType:
                    return new FileTypeEvaluatorDecorator(evaluatorBase);

                case EvaluatorType.None:
                // Unlisted type values also end here, so an unknown type routes every document
                // instead of throwing.
                default:
                    return new DefaultEvaluatorDecorator(evaluatorBase);
            }
        }
    }
}

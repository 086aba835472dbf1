/*
 * Exam class with only an empty constructor and no state.
 */
namespace Meldanix.Core.Collaboration.KnowledgeTransfer
{
    public class Exam
    {
        public Exam()
        {
        }
    }
}

/*
 * Contract for sending batches of deficiencies to an external record system. Each of the four
 * operations (create, update, delete, rollback) takes a sequence of deficiencies and reports its
 * outcome as an IActionResult. Every operation has both a blocking form and a Task-returning form.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Meldanix.Core.MedicalRecords.Abstractions.DeficiencyAdapter
{
    public interface IEhrDeficiencyAdapter
    {
        IActionResult Create(IEnumerable<IOnBaseDeficiency> deficiencies);
        Task<IActionResult> CreateAsync(IEnumerable<IOnBaseDeficiency> deficiencies);
        IActionResult Update(IEnumerable<IOnBaseDeficiency> deficiencies);
        Task<IActionResult> UpdateAsync(IEnumerable<IOnBaseDeficiency> deficiencies);
        IActionResult Delete(IEnumerable<IOnBaseDeficiency> deficiencies);
        Task<IActionResult> DeleteAsync(IEnumerable<IOnBaseDeficiency> deficiencies);
        IActionResult Rollback(IEnumerable<IOnBaseDeficiency> deficiencies);
        Task<IActionResult> RollbackAsync(IEnumerable<IOnBaseDeficiency> deficiencies);
    }
}

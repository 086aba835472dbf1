/*
 * Recalculates how many recipient licenses an institution has available and stores the result in
 * the session cache. DoWork is the entry point: DiscountPrintOnlyLicenses gets a data access
 * object for the session's data source through the registry's factory, starts from the count
 * passed in, and adds licenses back for recipients whose distribution flags IsDiscountable
 * accepts. On the large path it also adds a bulk count for discountable process classes. An
 * optional override element lets the flags of one recipient and distribution process pair replace
 * the stored ones during the count.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Capture.XMLImport;
using Meldanix.Common.Core.Model.CustomerInformation;
using Meldanix.Logging;
using Microsoft.Extensions.Logging;

#endregion

namespace Meldanix.Core.CustomerInformation
{
    using Element = Meldanix.Types.Element;

    /// <summary>
    /// A worker that recalculates the available recipient license count.
    /// Recipients that do not need a license are added back to the license count.
    /// </summary>
    public class CustomerInformationWorker
    {
        /// <summary>
        /// Supplies the data source name for data access and the cache that receives the result.
        /// </summary>
        private Session _session;
        /// <summary>
        /// Starting count; DiscountPrintOnlyLicenses adds to it and never subtracts.
        /// </summary>
        private long    _availableLicenses;
        private long    _institution;
        private bool    _largeCheck;
        /// <summary>
        /// Null when no override element was supplied; otherwise its flags replace those of the
        /// stored entry with the same RecipientNum and DistProcessNum.
        /// </summary>
        private RecipientXDistModel _rxdOverride;

        /// <summary>
        /// Create a CustomerInformationWorker
        /// </summary>
        /// <param name="session">user session</param>
        /// <param name="availableLicenses">current available licensing count</param>
        /// <param name="institution">institution to count license for</param>
        /// <param name="largeCheck">whether to use the check for large institutions</param>
        /// <param name="rxdOverride">optional rxd model to detect new recipients</param>
        public CustomerInformationWorker(Session session, long availableLicenses, long institution, bool largeCheck,
            Element rxdOverride = null)
        {
            // Only the session is checked; every other argument may take any value, including a
            // null override.
            Guard.VerifyArgumentNotNull(session);

            _session            = session;
            _availableLicenses  = availableLicenses;
            _institution        = institution;
            _largeCheck         = largeCheck;
            // The element is wrapped once here so both counting paths can read RecipientNum,
            // DistProcessNum and DistributionFlags directly.
            _rxdOverride        = rxdOverride != null ? new RecipientXDistModel(rxdOverride) : null;
        }

        /// <summary>
        /// Updates the recipient license count in cache when ready
        /// </summary>
        public void DoWork(object obj)
        {
            try
            {
                // The value returned is the adjusted available count, not just the number added.
                var availableRecipientLicenses = DiscountPrintOnlyLicenses();
                // The count is written before the staging flag is cleared, so once
                // StagingAvailableRecipientLicenses reads false, the new count is already in
                // cache.
                _session.Cache.AddItem(CacheKey.AvailableRecipientLicenses, availableRecipientLicenses, removeExisting: true);
                _session.Cache.AddItem(CacheKey.StagingAvailableRecipientLicenses, false, removeExisting: true);
            }
            catch(ObjectDisposedException)
            {
                // do nothing.  The session closed while we were checking.
            }
            catch(Exception e)
            {
                // Other failures are logged, and the staging flag is left as it was because the
                // line that clears it never runs.
                ErrorViewerWriter.Write(e);
            }
        }

        /// <summary>
        /// Reads approriate data to determine how many licenses we need to discount from the license count
        /// </summary>
        /// <returns>number of licenses to discount</returns>
        private long DiscountPrintOnlyLicenses()
        {
            // Example: 40 available, 3 discounted by class of service and 2 qualifying recipients
            // gives 45.
            long licensesToDiscount = _availableLicenses;

            // With no factory registered, GetService builds a new default factory on each call.
            ICustomerInformationDataAccess dao = CustomerInformationDataAccessRegistry.Instance.GetService().Create(_session.DataSourceName);

            if (_largeCheck)
            {
                // This list is used only for its Count, which decides whether the per-recipient
                // scan below runs at all.
                DistProcessList listOfUnusedClass = new DistProcessList(dao.GetAllDistributionProcesses().Except(distProc => distProc.Flags.IsFlagSet(DistributionProcessFlags.UseClassOfService)));
                ProcessClassList processClassList = dao.GetProcessClassesFromInstitution(_institution);

                // This is done so we can run the cheap classOfService reomval on processClasses and call the stupid 
                // way on all the other recipientXDists
                ProcessClassList classOfServiceProcess = new ProcessClassList();
                // Process classes are split by IsDiscountable so the data access layer can count
                // class-of-service recipients in one call.
                ProcessClassList unusedProcesses = new ProcessClassList();
                foreach (ProcessClass item in processClassList)
                {
                    if (IsDiscountable(item.DistributionFlags))
                    {
                        classOfServiceProcess.Add(item);
                    }
                    else
                    {
                        unusedProcesses.Add(item);
                    }
                }

                if (classOfServiceProcess.Count > 0)
                {
                    // Both lists are passed, so the data access layer gets the discountable
                    // classes and the rest in a single call.
                    long numberDiscountedByClassOfService = dao.GetNumberDiscountedRecipientsForClassOfService(classOfServiceProcess, unusedProcesses);
                    licensesToDiscount += numberDiscountedByClassOfService;
                }

                if (listOfUnusedClass.Count > 0)
                {
                    StmtRecipientList allRecipientsForInstitition = dao.GetRegularDistributionRecipients(_institution);
                    RecipientXDistList rxdListForInstitution = dao.GetRegularDistributionRecipientXDists(_institution);
                    // Each recipient scans the remaining entries, so cost grows with recipients
                    // times entries; removal below keeps later scans shorter.
                    foreach (StmtRecipient recip in allRecipientsForInstitition)
                    {
                        // If this recipient have at least one entry in recipientXDist that is not printOnly or noDist
                        // Then it is not discountable.
                        
                        bool foundRecipFlagToDiscount = true;
                        // Collects the entries matched for this recipient so they can be dropped
                        // from the shared list afterwards.
                        List<RecipientXDist> entriesForRecipient = new List<RecipientXDist>();

                        foreach (RecipientXDist rxd in rxdListForInstitution)
                        {
                            if(recip.ID == rxd.RecipientNum)
                            {
                                long rxdFlags;

                                // The override applies only when both the recipient and the
                                // distribution process match.
                                if (_rxdOverride != null && _rxdOverride.RecipientNum == rxd.RecipientNum && _rxdOverride.DistProcessNum == rxd.DistProcessNum)
                                {
                                    rxdFlags = _rxdOverride.DistributionFlags;
                                }
                                else
                                {
                                    rxdFlags = rxd.DistributionFlags;
                                }

                                if (IsDiscountable(rxdFlags) == false)
                                {
                                    // One non-discountable entry disqualifies the recipient, so
                                    // the scan stops here.
                                    foundRecipFlagToDiscount = false;
                                    entriesForRecipient.Add(rxd);
                                    break;
                                }

                                entriesForRecipient.Add(rxd);
                            }
                        }

                        // Matched entries are removed so later recipients skip them; entries for
                        // this recipient after a break stay in the list.
                        rxdListForInstitution.RemoveRange(entriesForRecipient);

                        // A recipient with no matching entries keeps the flag true and is counted
                        // as discountable.
                        if (foundRecipFlagToDiscount)
                            ++licensesToDiscount;
                    }
                }
            }
            else
            {
                // The institution number is passed as text to this lookup.
                StmtRecipientList allRecipientsForInstitition = dao.GetAllRecipientsForInstitution(_institution.ToString());
                RecipientXDistList rxdListForInstitution = dao.GetRecipientXDistEntriesForInstitution(_institution);

                foreach (StmtRecipient recip in allRecipientsForInstitition)
                {
                    bool foundRxdFlagToDiscount = true;
                    List<RecipientXDist> entriesForRecipient = new List<RecipientXDist>();
                    long rxdFlags;

                    foreach (RecipientXDist rxd in rxdListForInstitution)
                    {
                        // Flag sources take precedence in this order: the process class (one data
                        // access call per entry), then the override, then the entry's own flags.
                        if (rxd.ProcessClassNum > 0)
                        {
                            ProcessClass processClass = dao.GetProcessClass(_institution, rxd.ProcessClassNum);
                            rxdFlags = processClass.DistributionFlags;
                        }
                        else if (_rxdOverride != null && _rxdOverride.RecipientNum == rxd.RecipientNum && _rxdOverride.DistProcessNum == rxd.DistProcessNum)
                        {
                            rxdFlags = _rxdOverride.DistributionFlags;
                        }
                        else
                        {
                            rxdFlags = rxd.DistributionFlags;
                        }

                        // The first non-discountable entry ends the scan, and the flag stays false
                        // for this recipient.
                        if (IsDiscountable(rxdFlags) == false)
                        {
                            foundRxdFlagToDiscount = false;
                            entriesForRecipient.Add(rxd);
                            break;
                        }
                        entriesForRecipient.Add(rxd);
                    }
                    // The removed entries include the one that ended the scan, so the next
                    // recipient's scan begins after it.
                    rxdListForInstitution.RemoveRange(entriesForRecipient);
                    if (foundRxdFlagToDiscount)
                        licensesToDiscount++;
                }
            }

            // Returned to DoWork, which stores it as the available count.
            return licensesToDiscount;
        }

        private bool IsDiscountable(long distributionFlags)
        {
            // Taken together this is true exactly when FaxStatement, EmailStatement, EmailNotify
            // and PublishCd are all clear, whatever Print or ExternalDistribution hold; Print with
            // ExternalDistribution gives true, Print with EmailNotify gives false.
            return IsRecipientPrintOnly(distributionFlags) || IsNoDistribution(distributionFlags) || IsExternalOnlyDistribution(distributionFlags) || IsExternalAndPrintOnlyDistributon(distributionFlags);
        }
        
        private bool IsRecipientPrintOnly(long distributionFlags)
        {
            // Flags beyond these five are ignored, so Print with ExternalDistribution also passes
            // here.
            if (distributionFlags.IsFlagSet(DistributionFlags.Print) && 
                distributionFlags.IsFlagSet(DistributionFlags.FaxStatement) == false &&  
                distributionFlags.IsFlagSet(DistributionFlags.EmailStatement) == false && 
                distributionFlags.IsFlagSet(DistributionFlags.EmailNotify) == false &&
                distributionFlags.IsFlagSet(DistributionFlags.PublishCd) == false)
            {
                return true;
            }
            return false;
        }

        private bool IsNoDistribution(long distributionFlags)
        {
            // ExternalDistribution is not tested, so a value with only that flag set passes here.
            if (distributionFlags.IsFlagSet(DistributionFlags.Print) == false &&
                distributionFlags.IsFlagSet(DistributionFlags.FaxStatement) == false &&
                distributionFlags.IsFlagSet(DistributionFlags.EmailNotify) == false &&
                distributionFlags.IsFlagSet(DistributionFlags.EmailStatement) == false &&
                distributionFlags.IsFlagSet(DistributionFlags.PublishCd) == false)
            {
                return true;
            }
            return false;
        }

        private bool IsExternalOnlyDistribution(long distributionFlags)
        {
            // Same clear-flag test as IsNoDistribution, but ExternalDistribution must also be set.
            if (distributionFlags.IsFlagSet(DistributionFlags.Print) == false &&
                distributionFlags.IsFlagSet(DistributionFlags.FaxStatement) == false &&
                distributionFlags.IsFlagSet(DistributionFlags.EmailStatement) == false &&
                distributionFlags.IsFlagSet(DistributionFlags.EmailNotify) == false &&
                distributionFlags.IsFlagSet(DistributionFlags.PublishCd) == false &&
                distributionFlags.IsFlagSet(DistributionFlags.ExternalDistribution) == true)
            {
                return true;
            }
            return false;
        }

        private bool IsExternalAndPrintOnlyDistributon(long distributionFlags)
        {
            // Requires both ExternalDistribution and Print, with the four other delivery flags
            // clear.
            if (distributionFlags.IsFlagSet(DistributionFlags.ExternalDistribution) == true&&
                distributionFlags.IsFlagSet(DistributionFlags.Print) == true &&
                distributionFlags.IsFlagSet(DistributionFlags.FaxStatement) == false &&
                distributionFlags.IsFlagSet(DistributionFlags.EmailNotify) == false &&
                distributionFlags.IsFlagSet(DistributionFlags.EmailStatement) == false &&
                distributionFlags.IsFlagSet(DistributionFlags.PublishCd) == false)
            {
                return true;
            }
            return false;
        }
    }
}

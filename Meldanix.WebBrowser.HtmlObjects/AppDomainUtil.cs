/*
 * Finds AppDomains in the current process by walking the runtime host's domain enumeration through
 * COM. Both public lookups read from the lazy GetAppDomains iterator and stop at the first match.
 * FirstOrDefault disposes the iterator when it stops, so the finally blocks still close the
 * enumeration and release the host. A lookup that finds nothing throws a plain Exception instead
 * of returning null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Meldanix.WebBrowser.HtmlObjects
{
    public static partial class AppDomainUtil
    {
        /// <summary>
        /// Throws when no domain in the process has the given Id.
        /// </summary>
        public static AppDomain GetAppDomainFromId(Int32 domainId)
        {
            AppDomain appDomain = GetAppDomains().FirstOrDefault(d => d.Id == domainId);

            if (appDomain == null)
            {
                throw new Exception(string.Format("Could not find AppDomain with Id: {0}.", domainId));
            }

            return appDomain;
        }

        public static AppDomain GetDefaultAppDomain()
        {
            AppDomain appDomain = GetAppDomains().FirstOrDefault(d => d.IsDefaultAppDomain());

            if (appDomain == null)
            {
                throw new Exception("Could not find Default AppDomain.");
            }

            return appDomain;
        }

        /// <summary>
        /// Yields domains one at a time while the enumeration is open, so callers must finish or
        /// dispose the sequence for CloseEnum and ReleaseComObject to run.
        /// </summary>
        private static IEnumerable<AppDomain> GetAppDomains()
        {
            ICorRuntimeHost runtimeHost = new CorRuntimeHost();

            try
            {
                IntPtr enumeration = IntPtr.Zero;
                runtimeHost.EnumDomains(out enumeration);

                try
                {
                    Object domain = null;

                    runtimeHost.NextDomain(enumeration, ref domain);
                    while (domain != null)
                    {
                        yield return (AppDomain)domain;

                        // Cleared before each call so that, if NextDomain sets nothing at the end
                        // of the enumeration, the loop stops instead of yielding the previous
                        // domain again.
                        domain = null;
                        runtimeHost.NextDomain(enumeration, ref domain);
                    }
                }
                finally
                {
                    runtimeHost.CloseEnum(enumeration);
                }
            }
            finally
            {
                Marshal.ReleaseComObject(runtimeHost);
            }
        }

        /// <summary>
        /// Member order mirrors the COM vtable, so the parameterless void entries only hold slot
        /// positions and must not be reordered or removed. Only EnumDomains, NextDomain and
        /// CloseEnum are called.
        /// </summary>
        [ComImport, Guid("CB2F6722-AB3A-11D2-9C40-00C04FA30A3E"),
            InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        private interface ICorRuntimeHost
        {
            void CreateLogicalThreadState();
            void DeleteLogicalThreadState();
            void SwitchInLogicalThreadState();
            void SwitchOutLogicalThreadState();
            void LocksHeldByLogicalThread();
            void MapFile();
            void GetConfiguration();
            void Start();
            void Stop();
            void CreateDomain();
            void GetDefaultDomain();
            void EnumDomains(out IntPtr enumHandle);
            void NextDomain(
                IntPtr enumHandle,
                [MarshalAs(UnmanagedType.IUnknown)] ref Object appDomain
            );
            void CloseEnum(IntPtr enumHandle);

            // These exist on CorRuntimeHost using v2 and above
            void CreateDomainEx();
            void CreateDomainSetup();
            void CreateEvidence();
            void UnloadDomain();
            void CurrentDomain();
        }
    }
}

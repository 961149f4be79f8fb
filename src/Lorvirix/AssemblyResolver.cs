/*
 * Loads referenced assemblies from resources embedded in this assembly when normal probing fails.
 * Activate hooks HandleAssemblyResolve onto the current AppDomain's AssemblyResolve event and
 * Deactivate unhooks it, both under syncRoot, so repeated calls attach at most once. The handler
 * checks a cache keyed by the requested name, otherwise loads the matching resource's bytes.
 */
using System;
using System.IO;
using System.Security;
using System.Reflection;
using System.Collections.Concurrent;

namespace Lorvirix
{
    /// <summary>
    /// Resolves assembly references for embedded assembly files.
    /// </summary>
    static class AssemblyResolver
    {
        /// <summary>
        /// Keyed by the full name in ResolveEventArgs, so requests differing only in version or
        /// culture get separate entries.
        /// </summary>
        private static readonly ConcurrentDictionary<string, Assembly> loadedAssemblies;
        private static bool isActive;
        private static Object syncRoot;

        #region Constructor

        static AssemblyResolver()
        {
            syncRoot = new Object();
            loadedAssemblies = new ConcurrentDictionary<string, Assembly>();
        }

        #endregion

        /// <summary>
        /// Gets a value that indicates whether the <see cref="AssemblyResolver"/> is
        /// active or not.
        /// </summary>
        public static bool IsActive
        {
            get
            {
                lock (syncRoot)
                {
                    return isActive;
                }
            }
        }

        /// <summary>
        /// Activates the <see cref="AssemblyResolver"/>.
        /// </summary>
        public static void Activate()
        {
            lock (syncRoot)
            {
                if (isActive == false)
                {
                    AppDomain.CurrentDomain.AssemblyResolve += HandleAssemblyResolve;
                    isActive = true;
                }
            }
        }

        /// <summary>
        /// Deactivates the <see cref="AssemblyResolver"/>.
        /// </summary>
        public static void Deactivate()
        {
            lock (syncRoot)
            {
                if (isActive == true)
                {
                    AppDomain.CurrentDomain.AssemblyResolve -= HandleAssemblyResolve;
                    isActive = false;
                }
            }
        }

        private static Stream GetAssemblyResourceStream(AssemblyName assemblyName)
        {
            Assembly currentAssembly = typeof(AssemblyResolver).Assembly;
            string[] resourceNames = currentAssembly.GetManifestResourceNames();

            foreach (var r in resourceNames)
            {
                // Suffix match on the simple name: for Foo, a resource named Libs.Foo.dll matches,
                // and so would one ending in BarFoo.dll; the first match in manifest order wins.
                if (r.EndsWith(assemblyName.Name + ".dll"))
                {
                    return currentAssembly.GetManifestResourceStream(r);
                }
            }

            // Null leaves asmb null in the handler, which returns null and lets the runtime report
            // the failure.
            return null;
        }

        private static Assembly HandleAssemblyResolve(Object sender, ResolveEventArgs e)
        {
            Assembly asmb;

            if (loadedAssemblies.TryGetValue(e.Name, out asmb) == false)
            {
                AssemblyName asmbname = new AssemblyName(e.Name);
                Stream resstream = GetAssemblyResourceStream(asmbname);

                if (resstream != null)
                {
                    using (BinaryReader reader = new BinaryReader(resstream))
                    {
                        // Reads the whole resource into memory and loads the assembly from those
                        // bytes.
                        asmb = Assembly.Load(reader.ReadBytes((int)resstream.Length));
                    }

                    // If two threads resolved the same name at once, GetOrAdd keeps the first
                    // stored assembly and both callers return that instance.
                    asmb = loadedAssemblies.GetOrAdd(e.Name, (key) => asmb);
                }
            }

            return asmb;
        }
    }
}

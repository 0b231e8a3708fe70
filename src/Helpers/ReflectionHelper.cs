using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Symenex.Helpers
{
    /// <summary>
    /// Finds the assemblies of the program's folder, where the filter and pre-processor plug-ins lie.
    /// </summary>
    public class ReflectionHelper
    {
        /// <summary>
        /// Loads every managed .dll and .exe of the application base folder; other files are passed over.
        /// </summary>
        public IEnumerable<Assembly> LoadAssemblies()
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            List<Assembly> assemblies = new List<Assembly>();
            foreach (string file in Directory.GetFiles(folder))
            {
                string extension = Path.GetExtension(file).ToLowerInvariant();
                if (extension != ".dll" && extension != ".exe")
                {
                    continue;
                }
                try
                {
                    assemblies.Add(Assembly.LoadFrom(file));
                }
                catch (BadImageFormatException)
                {
                    // not a managed assembly
                }
            }
            return assemblies;
        }
    }
}

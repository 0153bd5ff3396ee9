/*
 * Finds plugin classes in the DLLs of the Plugins folder beside the program's assembly, creates
 * one instance of each and keeps them in Plugins for the rest of the program to read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Uploadinator
{
    static class PluginsHandler
    {
        private static bool _initialized;

        public static List<IPlugin> Plugins { get; } = new List<IPlugin>();

        public static string PluginsPath => Path.Combine(Path.GetDirectoryName(typeof(PluginsHandler).Assembly.Location), "Plugins");

        /// <summary>
        /// Loads the plugins once. An assembly or a class that can't be loaded is left out.
        /// </summary>
        public static void Init()
        {
            if (_initialized)
                return;
            // The flag is set before the scan, so a later call never rescans, even when the folder
            // didn't exist the first time.
            _initialized = true;

            if (!Directory.Exists(PluginsPath))
                return;

            foreach (var file in Directory.GetFiles(PluginsPath, "*.dll"))
            {
                try
                {
                    // Interfaces count as abstract and drop out; the Where runs lazily inside the
                    // loop, so a constructor that throws ends that file's scan while the plugins
                    // it already added stay listed.
                    var types = Assembly.LoadFrom(file).GetExportedTypes()
                        .Where(t => typeof(IPlugin).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null);
                    foreach (var type in types)
                        Plugins.Add((IPlugin)Activator.CreateInstance(type));
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"Plugin {file} couldn't be loaded: {ex.Message}");
                }
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Dorrenex.Installinator {
    /// <summary>
    /// Passes a configuration to another copy of the installer on its command line, as one
    /// quoted "/Name=value" argument for each property.
    /// </summary>
    public static class InstallinatorConfigPasser {
        private static IEnumerable<PropertyInfo> Properties =>
            typeof(InstallinatorConfig).GetProperties().Where(p => p.CanRead && p.CanWrite);

        public static string ConfigToConsoleParameters(InstallinatorConfig config) {
            var parameters = new List<string>();
            foreach (var property in Properties) {
                var value = property.GetValue(config, null);
                if (value != null)
                    parameters.Add(Quote("/" + property.Name + "=" + Convert.ToString(value, CultureInfo.InvariantCulture)));
            }
            return string.Join(" ", parameters);
        }

        public static InstallinatorConfig ConsoleParametersToConfig(string[] args) {
            var config = new InstallinatorConfig();
            foreach (var arg in args.Where(a => a.StartsWith("/") && a.Contains("="))) {
                var name = arg.Substring(1, arg.IndexOf('=') - 1);
                var text = arg.Substring(arg.IndexOf('=') + 1);
                var property = Properties.FirstOrDefault(p => p.Name == name);
                if (property == null)
                    continue;
                var value = property.PropertyType == typeof(Version) ? Version.Parse(text)
                    : TypeDescriptor.GetConverter(property.PropertyType).ConvertFromInvariantString(text);
                property.SetValue(config, value, null);
            }
            return config;
        }

        /// <summary>
        /// Quotes an argument as the Windows command line reads it: backslashes before a quote
        /// (or the closing one) are doubled, and quotes are escaped.
        /// </summary>
        private static string Quote(string argument) {
            var quoted = new StringBuilder("\"");
            var backslashes = 0;
            foreach (var c in argument) {
                if (c == '\\') {
                    backslashes++;
                    continue;
                }
                quoted.Append('\\', c == '"' ? backslashes * 2 + 1 : backslashes);
                backslashes = 0;
                quoted.Append(c);
            }
            quoted.Append('\\', backslashes * 2);
            return quoted.Append('"').ToString();
        }
    }
}

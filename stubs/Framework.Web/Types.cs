// Stand-in for the web framework's JSON serializer, item group and the settings' paths.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using Newtonsoft.Json;

namespace Framework.Web.Types
{
    /// <summary>
    /// Turns objects into JSON.
    /// </summary>
    public static class JsonSerializer
    {
        /// <summary>
        /// Serializes the value as JSON; null gives "null".
        /// </summary>
        public static string Serialize(object value)
        {
            return JsonConvert.SerializeObject(value);
        }
    }

    /// <summary>
    /// Resolves the path that a setting names, relative to the application's folder.
    /// </summary>
    internal static class SitePath
    {
        internal static string FromSetting(string key)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings[key]);
        }
    }
}

namespace Framework.Web.Types.General
{
    /// <summary>
    /// A named group of items.
    /// </summary>
    public class ItemGroup
    {
        /// <summary>
        /// Gets or sets the name of the group.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the items of the group.
        /// </summary>
        public IReadOnlyCollection<string> Items { get; set; }
    }
}

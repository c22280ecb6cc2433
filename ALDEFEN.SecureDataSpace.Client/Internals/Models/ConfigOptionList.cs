/*
 * Body used both to read and to write the configuration key/value lists.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using ALDEFEN.SecureDataSpace.Client.Helpers;

namespace ALDEFEN.SecureDataSpace.Client.Internals.Models
{
    internal class ConfigOptionList
    {
        /// <summary>
        /// Required.Always makes reading fail when "items" is missing or null. Each pair is written
        /// through the camel-case converter.
        /// </summary>
        [JsonProperty("items", Required = Required.Always, ItemConverterType = typeof(CamelCasePropertyConverter))]
        internal ICollection<KeyValuePair<string, string>> Items { get; set; }
    }
}

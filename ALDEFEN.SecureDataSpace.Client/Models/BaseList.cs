using System.Collections.Generic;
using Newtonsoft.Json;

namespace ALDEFEN.SecureDataSpace.Client.Models
{
    /// <summary>
    /// One page of a list: the range it covers and its items.
    /// </summary>
    public class BaseList<T>
    {
        [JsonProperty("range")]
        public Range Range { get; set; }

        [JsonProperty("items")]
        public List<T> Items { get; set; }
    }
}

/*
 * Checks the client library's local rules without a server: name and node-type validation,
 * byte-range validation, and how a key-value list is written to and read from JSON. Each test
 * pairs accepted inputs, which must not throw, with refused inputs and the exception type each of
 * them gets.
 */
using System;
using System.Collections.Generic;
using ALDEFEN.SecureDataSpace.Client.Exceptions;
using ALDEFEN.SecureDataSpace.Client.Helpers;
using ALDEFEN.SecureDataSpace.Client.Models;
using Newtonsoft.Json;
using Xunit;
using Range = ALDEFEN.SecureDataSpace.Client.Models.Range;

namespace ALDEFEN.Tests
{
    public class LibraryRulesTests
    {
        [Fact]
        public void NamesAreCheckedAgainstTheNamingRules()
        {
            // "CON" is refused only as a whole name, not inside a longer name; 150 characters is
            // still accepted, while 151 is refused below.
            ValidationHelper.ValidateRoomFolderFileName("Report CON.txt");
            ValidationHelper.ValidateRoomFolderFileName(new string('a', 150));
            // Whitespace passes only with takesNullOrWhiteSpace set; without it, the call throws
            // ArgumentNullException rather than InvalidNameException.
            ValidationHelper.ValidateRoomFolderFileName(" ", takesNullOrWhiteSpace: true);

            Assert.Throws<ArgumentNullException>(() => ValidationHelper.ValidateRoomFolderFileName(" "));
            Assert.Throws<InvalidNameException>(() => ValidationHelper.ValidateRoomFolderFileName("CON"));
            Assert.Throws<InvalidNameException>(() => ValidationHelper.ValidateRoomFolderFileName("a:b"));
            Assert.Throws<InvalidNameException>(() => ValidationHelper.ValidateRoomFolderFileName(new string('a', 151)));
        }

        [Fact]
        public void NodeTypesMatchCaseSensitively()
        {
            // The type must equal one of the listed names exactly, so "File" fails against "file".
            ValidationHelper.ValidateNodeType(new NodeId { Id = 1, Type = "folder" }, "file", "folder");

            Assert.Throws<InvalidNodeTypeException>(() => ValidationHelper.ValidateNodeType(new NodeId { Id = 1, Type = "room" }, "file", "folder"));
            Assert.Throws<InvalidNodeTypeException>(() => ValidationHelper.ValidateNodeType(new NodeId { Id = 1, Type = "File" }, "file"));
        }

        [Fact]
        public void RangesNeedOffsetUpToLimitBelowTotal()
        {
            // Offset must not exceed Limit, and Limit must be below Total; Offset 5, Limit 5,
            // Total 6 is the last byte of six. With Total at 5, an inclusive Limit of 5 would be a
            // sixth byte, so it is refused.
            ValidationHelper.ValidateRange(new Range { Offset = 5, Limit = 5, Total = 6 });

            Assert.Throws<InvalidRangeException>(() => ValidationHelper.ValidateRange(new Range { Offset = 10, Limit = 5 }));
            Assert.Throws<InvalidRangeException>(() => ValidationHelper.ValidateRange(new Range { Offset = 0, Limit = 5, Total = 5 }));
        }

        private class Settings
        {
            /// <summary>
            /// Required.Always makes a missing "items" fail deserialisation, and the item converter
            /// writes each pair's Key and Value as "key" and "value".
            /// </summary>
            [JsonProperty("items", Required = Required.Always, ItemConverterType = typeof(CamelCasePropertyConverter))]
            public ICollection<KeyValuePair<string, string>> Items { get; set; }
        }

        [Fact]
        public void ConfigurationListRoundTripsAsLowerCaseKeyValuePairs()
        {
            var json = JsonConvert.SerializeObject(new Settings { Items = new List<KeyValuePair<string, string>> { new KeyValuePair<string, string>("a", "b") } });
            Assert.Equal("{\"items\":[{\"key\":\"a\",\"value\":\"b\"}]}", json);

            var back = JsonConvert.DeserializeObject<Settings>(json);
            Assert.Equal(new KeyValuePair<string, string>("a", "b"), Assert.Single(back.Items));
            Assert.Throws<JsonSerializationException>(() => JsonConvert.DeserializeObject<Settings>("{}"));
        }
    }
}

/*
 * Holds a customer record read from JSON: Newtonsoft.Json matches each camel-case key named in a
 * JsonProperty attribute to the property beneath it, and the class has no logic of its own.
 */
using Newtonsoft.Json;

namespace ALDEFEN.SecureDataSpace.Client
{
    public class OnlineCustomerResponse
    {
        [JsonProperty("id")]
        public int ID { get; set; }

        [JsonProperty("campaignId")]
        public int CampaignId { get; set; }

        [JsonProperty("providerCustomerNumber")]
        public int ProviderCustomerNumber { get; set; }

        /// <summary>
        /// The JSON key here is "ulKey", not the "uploadKey" used by InboxIdentity, so the same
        /// property name does not share one key across these types.
        /// </summary>
        [JsonProperty("ulKey")]
        public string UploadKey { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("emailAddress")]
        public string EmailAddress { get; set; }

        [JsonProperty("salutation")]
        public string Salutation { get; set; }

        [JsonProperty("firstName")]
        public string FirstName { get; set; }

        [JsonProperty("lastName")]
        public string LastName { get; set; }

        [JsonProperty("company")]
        public string Company { get; set; }

        [JsonProperty("quota")]
        public int Quota { get; set; }

        [JsonProperty("numberOfUsers")]
        public int NumberOfUsers { get; set; }
    }
}

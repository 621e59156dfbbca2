/*
 * Keeps a transaction as a free-form JSON object.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ebank.Models.Base
{
    public class TransactionResponse
    {
        /// <summary>
        /// With no other members, Newtonsoft.Json puts every incoming property into Data and writes
        /// them back out on serialization.
        /// </summary>
        [JsonExtensionData]
        public IDictionary<string, JToken> Data { get; set; }
    }
}

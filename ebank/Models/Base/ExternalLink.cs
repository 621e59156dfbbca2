/*
 * Describes one external link entry: description, detail, order, link, image bytes, remarks and
 * status. ExternalLink_Link and Url are separate strings, and neither is derived from the other.
 */
using SQLite;

namespace ebank.Models.Base
{
    public class ExternalLink
    {
        public long? EBANK_ExternalLink_Id { get; set; }
        public string ExternalLink_Description { get; set; }
        public string ExternalLink_Detail { get; set; }
        public int? ExternalLink_Order { get; set; }
        public string ExternalLink_Link { get; set; }
        public byte[] ExternalLink_Image { get; set; }
        public string ExternalLink_Obs { get; set; }
        public int? ExternalLink_Status { get; set; }
        public string Url { get; set; }
    }
}

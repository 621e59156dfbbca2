/*
 * First level of a political division hierarchy within a country; the country id and the int
 * active flag are nullable.
 */
namespace ebank.Models.Base
{
    public class PoliticalDivisionL1
    {
        public int SYS_PoliticalDivisionL1_ID { get; set; }
        public int? SYS_Country_ID { get; set; }
        public string Country_Code { get; set; }
        public string Country_Name { get; set; }
        public string PoliticalDivisionL1_Code { get; set; }
        public string PoliticalDivisionL1_Name { get; set; }
        public int? PoliticalDivisionL1_Activate { get; set; }
    }

}

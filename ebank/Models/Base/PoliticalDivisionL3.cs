/*
 * Third level, linked to its parent by SYS_PoliticalDivisionL2_ID with the parent's code and name
 * copied in, plus a postal code; its non-nullable active flag reads 0 when unset.
 */
namespace ebank.Models.Base
{
    public class PoliticalDivisionL3
    {
        public int SYS_PoliticalDivisionL3_ID { get; set; }
        public int SYS_PoliticalDivisionL2_ID { get; set; }
        public string PoliticalDivisionL3_Code { get; set; }
        public string PoliticalDivisionL3_Name { get; set; }
        public string PoliticalDivisionL2_Code { get; set; }
        public string PoliticalDivisionL2_Name { get; set; }
        public int PoliticalDivisionL3_Activate { get; set; }
        public string PoliticalDivisionL3_PostalCode { get; set; }
    }
}

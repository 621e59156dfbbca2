/*
 * Second level, linked upward by SYS_PoliticalDivisionL1_ID and carrying the parent's code and
 * name; its active flag is a string, unlike the int flags at levels one and three.
 */
namespace ebank.Models.Base
{
    public class PoliticalDivisionL2
    {
        public int SYS_PoliticalDivisionL2_ID { get; set; }
        public int SYS_PoliticalDivisionL1_ID { get; set; }
        public string PoliticalDivisionL2_Code { get; set; }
        public string PoliticalDivisionL2_Name { get; set; }
        public string PoliticalDivisionL1_Code { get; set; }
        public string PoliticalDivisionL1_Name { get; set; }
        public string PoliticalDivisionL2_Activate { get; set; }
    }
}

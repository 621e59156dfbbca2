/*
 * Country record holding a code, a name, the names of three political division levels and an
 * activation flag.
 */
namespace ebank.Models.Base
{
	public class CountryItem
	{
		public int? SYS_Country_ID { get; set; }
		public string Country_Code { get; set; }
		public string Country_Name { get; set; }
		public string Country_PoliticalDivisionL1_Name { get; set; }
		public string Country_PoliticalDivisionL2_Name { get; set; }
		public string Country_PoliticalDivisionL3_Name { get; set; }
		public int? Country_Activate { get; set; }

		/// <summary>
		/// Empty constructor, so every property keeps its default value.
		/// </summary>
		public CountryItem()
		{
		}
	}
}

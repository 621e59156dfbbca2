/*
 * Bundles a person's profile with lists of countries, list items for gender, marital and migratory
 * status, and regions, plus a session tag, an update-required flag and customer details such as
 * region, status, enrollment date and company; it implements IResponse.
 */
using System;
using System.Collections.Generic;
using ebank.Models.Interfases;

namespace ebank.Models.Base
{
    public class PersonInformationAppResponse : IResponse
    {
        public BaseCallInfo SessionTag { get; set; }
        public PersonInfo Data { get; set; }
        public List<CountryItem> DataCountry { get; set; }
        public List<ListItem> DataGenre { get; set; }
        public List<ListItem> DataMaritalStatus { get; set; }
        public List<ListItem> DataMigratoryStatus { get; set; }
        public List<RegionItem> DataCUST_RegionList { get; set; }
        public Boolean PersonInformationUpdateRequired { get; set; }
        public Int32? CUST_Region_Id { get; set; }
        public string CustomerStatusName { get; set; }
        public DateTime EnrollmenDate { get; set; }
        public string RegionName { get; set; }
        public string CompanyName { get; set; }
        public string VirtualID { get; set; }
    }
}

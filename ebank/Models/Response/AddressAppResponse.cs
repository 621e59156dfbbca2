/*
 * Carries the address data from one call: address types, countries, three levels of political
 * division lists and address items, together with the call's SessionTag.
 */
using System.Collections.Generic;

using ebank.Models.Base;
using ebank.Models.Interfases;

namespace ebank.Models.Response
{
    public class AddressAppResponse : IResponse
    {
        public BaseCallInfo SessionTag { get; set; }

        public List<AddressType> DataAddressType { get; set; }

        public List<CountryItem> DataCountry { get; set; }

        public List<PoliticalDivisionL1> PoliticalDivisionL1 { get; set; }

        public List<PoliticalDivisionL2> PoliticalDivisionL2 { get; set; }

        public List<PoliticalDivisionL3> PoliticalDivisionL3 { get; set; }

        public List<AddressItem> Address { get; set; }
    }
}

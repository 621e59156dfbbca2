/*
 * Address record of an entity: address type, country, three levels of political division,
 * free-text detail and postal code. Only the address type ID is nullable.
 */
using System;

namespace ebank.Models.Base
{
    public class AddressItem
    {
        public int PERS_EntityAddress_ID { get; set; }
        public Int32? PERS_AddressType_ID { get; set; }
        public int SYS_Country_ID { get; set; }
        public int SYS_PoliticalDivisionL1_ID { get; set; }
        public int SYS_PoliticalDivisionL2_ID { get; set; }
        public int SYS_PoliticalDivisionL3_ID { get; set; }
        public string EntityAddress_DetailedAddress { get; set; }
        public string EntityAddress_PostalCode { get; set; }
    }
}

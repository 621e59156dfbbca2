/*
 * Address type option: a nullable ID with its display name.
 */
using System;

namespace ebank.Models.Base
{
    public class AddressType
    {
        public Int32? PERS_AddressType_ID { get; set; }

        public string AddressType_Name { get; set; }
    }
}

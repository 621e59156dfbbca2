/*
 * Booking site option: a nullable ID and a name.
 */
using System;

namespace ebank.Models.Base
{
    public class AgendaSite
    {
        public Int32? BKNG_Site_Id { get; set; }
        public string Site_Name { get; set; }
    }
}

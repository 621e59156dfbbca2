/*
 * Service type option for bookings: a nullable ID and a name.
 */
using System;

namespace ebank.Models.Base
{
    public class AgendaServiceType
    {
        public Int32? BKNG_ServiceType_Id { get; set; }
        public string ServiceType_Name { get; set; }
    }
}

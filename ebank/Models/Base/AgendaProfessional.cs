/*
 * Professional option for bookings: a nullable ID and a name.
 */
using System;

namespace ebank.Models.Base
{
    public class AgendaProfessional
    {
        public Int32? BKNG_Professional_Id { get; set; }
        public string Professional_Name { get; set; }
    }
}

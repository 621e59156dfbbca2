/*
 * Booking agenda slot with site, service type and professional as nullable IDs plus names, a
 * template name, a date, start and end times, and current and maximum attendance. The times are
 * non-nullable TimeSpans that default to zero; the date and the counts may be null.
 */
using System;

namespace ebank.Models.Base
{
    public class Agenda
    {
        public Int64? BKNG_ServiceTypeAgenda_Id { get; set; }
        public Int32? BKNG_Site_Id { get; set; }
        public string BKNG_Site_IdName { get; set; }
        public Int32? BKNG_ServiceType_Id { get; set; }
        public string BKNG_ServiceType_IdName { get; set; }
        public Int32? BKNG_Professional_Id { get; set; }
        public string BKNG_Professional_IdName { get; set; }
        public string BKNG_ServiceTypeAgendaTemplate_IdName { get; set; }
        public DateTime? ServiceTypeAgenda_Date { get; set; }
        public TimeSpan ServiceTypeAgenda_Time { get; set; }
        public TimeSpan ServiceTypeAgenda_TimeEnd { get; set; }
        public Int32? ServiceTypeAgenda_CurrentPeople { get; set; }
        public Int32? ServiceTypeAgenda_MaximumPeople { get; set; }
    }
}

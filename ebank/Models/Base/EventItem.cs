/*
 * Holds one agenda slot for display: title and schedule text, start and end times of day as
 * TimeSpan, place and its number, and a border color string. It also carries the site, service
 * type and professional, each as a name with a nullable id. Nothing checks that the end time
 * follows the start.
 */
using SQLite;
using System;

namespace ebank.Models.Base
{
    public class EventItem
    {
        public string title { get; set; }
        public long BKNG_ServiceTypeAgenda_Id { get; set; }
        public string schedule { get; set; }
        public TimeSpan ServiceTypeAgenda_Time { get; set; }
        public TimeSpan ServiceTypeAgenda_TimeEnd { get; set; }
        public string place { get; set; }
        public int NumberPlace { get; set; }
        public string borderColor { get; set; }
        public string Site { get; set; }
        public int? BKNG_Site_Id { get; set; }
        public string ServiceType { get; set; }
        public int? BKNG_ServiceType_Id { get; set; }
        public string Professional { get; set; }
        public int? BKNG_Professional_Id { get; set; }
        public string AditionalInfo { get; set; }
    }
}

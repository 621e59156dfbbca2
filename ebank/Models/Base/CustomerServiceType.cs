/*
 * Service type definition: a code, a name, a notification flag, labels for five custom fields,
 * notes, status, audit fields and a row version.
 */
using System;

namespace ebank.Models.Base
{
    public class CustomerServiceType
    {
        public int? CSRV_ServiceType_Id { get; set; }
        public string ServiceType_Code { get; set; }
        public string ServiceType_Name { get; set; }
        public int? ServiceType_SendNotification { get; set; }
        /// <summary>
        /// These five labels line up by number with the custom field values on
        /// CustomerServiceTicketItem.
        /// </summary>
        public string Parameter_CustomField01Label { get; set; }
        public string Parameter_CustomField02Label { get; set; }
        public string Parameter_CustomField03Label { get; set; }
        public string Parameter_CustomField04Label { get; set; }
        public string Parameter_CustomField05Label { get; set; }
        public string ServiceType_Obs { get; set; }
        public int? ServiceType_Status { get; set; }
        public int? User_Create { get; set; }
        public DateTime? Date_Create { get; set; }
        public int? User_Change { get; set; }
        public DateTime? Date_Change { get; set; }
        public int? Active { get; set; }
        public byte[] RowVersionId { get; set; }
    }
}

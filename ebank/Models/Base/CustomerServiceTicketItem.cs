/*
 * Holds one service ticket as a set of ids, each with a matching description string. It also
 * carries status, issue and resolution dates, five custom fields, audit fields and a row version.
 */
using System;

namespace ebank.Models.Base
{
    public class CustomerServiceTicketItem
    {
        public long? CSRV_ServiceTicket_Id { get; set; }
        public string ServiceTicket_AppId { get; set; }
        /// <summary>
        /// Category and subtype ids are non-nullable and read 0 when unset, while most other
        /// foreign ids are nullable.
        /// </summary>
        public int CSRV_ServiceCategory_Id { get; set; }
        public string ServiceTicket_Description { get; set; }
        public string ServiceTicket_Detail { get; set; }
        public int? PERS_Entity_Id { get; set; }
        public int? CSRV_ServiceType_Id { get; set; }
        public int CSRV_ServiceSubType_Id { get; set; }
        public int? CSRV_ServiceAgentCategory_Id { get; set; }
        public int? SYS_ProcessingType_Id { get; set; }
        public int? DATA_CustomerRequestMode_Id { get; set; }
        public int? CSRV_CustomerServiceAgent_Id { get; set; }
        public string ServiceTicket_AttentionStatus { get; set; }
        public int? CSRV_ServiceRequestStatusType_Id { get; set; }
        public DateTime? ServiceTicket_LastFeedbackDate { get; set; }
        public string ServiceTicket_Obs { get; set; }
        public DateTime? ServiceTicket_IssueDate { get; set; }
        public string ServiceTicket_IssueBy { get; set; }
        public int? CSRV_ProcessType_Id { get; set; }
        public DateTime? ServiceTicket_ResolutionDate { get; set; }
        public DateTime? ServiceTicket_ProcessStartDate { get; set; }
        /// <summary>
        /// Five free-text fields, numbered the same way as the label properties on
        /// CustomerServiceType.
        /// </summary>
        public string ServiceTicket_CustomField01 { get; set; }
        public string ServiceTicket_CustomField02 { get; set; }
        public string ServiceTicket_CustomField03 { get; set; }
        public string ServiceTicket_CustomField04 { get; set; }
        public string ServiceTicket_CustomField05 { get; set; }
        public int? User_Create { get; set; }
        public DateTime? Date_Create { get; set; }
        public int? User_Change { get; set; }
        public DateTime? Date_Change { get; set; }
        public int? Active { get; set; }
        /// <summary>
        /// Row version bytes; this class only stores them and never compares them.
        /// </summary>
        public byte[] RowVersionId { get; set; }

        /// <summary>
        /// The description strings from here down mirror the ids above by name and are stored
        /// separately, so changing an id does not update its text.
        /// </summary>
        public string PERS_Entity_Description { get; set; }
        public string CSRV_ServiceType_Description { get; set; }
        public string CSRV_ServiceAgentCategory_Description { get; set; }
        public string SYS_ProcessingType_Description { get; set; }
        public string DATA_CustomerRequestMode_Description { get; set; }
        public string CSRV_CustomerServiceAgent_Description { get; set; }
        public string CSRV_ServiceRequestStatusType_Description { get; set; }
        public string ServiceCategoryType_Name { get; set; }
        public string ServiceSubType_Name { get; set; }
        public string ProcessType_Name { get; set; }

        public string Usuario_Nombre { get; set; }

        public string CustomerServiceAgent_Nombre { get; set; }
    }
}

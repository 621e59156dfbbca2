/*
 * Describes one push notification from the outbox: title, subtitle, detail, status, external id,
 * recipient count and the response, received and open tracking fields.
 * App_PushNotificationOutbox_Id has the same name and type as the optional link in
 * NotificationItem.
 */
using System;

namespace ebank.Models.Base
{
    public class PushNotificationItem
    {
        public Int64? App_PushNotificationOutbox_Id { get; set; }
        public Int32? App_PushNotificationDefinition_Id  { get; set; }
        public string PushNotificationOutbox_Title { get; set; }
        public string PushNotificationOutbox_SubTitle { get; set; }
        public string PushNotificationOutbox_Detail { get; set; }
        public string PushNotificationOutbox_Status { get; set; }
        public string PushNotificationOutbox_ExternalUniqueId { get; set; }
        public Int32? PushNotificationOutbox_Recipients { get; set; }
        public string PushNotificationOutbox_ResponseStatus { get; set; }
        /// <summary>
        /// ResponseDate is a string while the received and open dates are DateTime?, so it needs
        /// parsing before comparing with them.
        /// </summary>
        public string PushNotificationOutbox_ResponseDate { get; set; }
        public Int32? PushNotificationOutbox_ReceivedStatus { get; set; }
        public DateTime? PushNotificationOutbox_ReceivedDate { get; set; }
        public Int32? PushNotificationOutbox_OpenStatus { get; set; }
        public DateTime? PushNotificationOutbox_OpenDate { get; set; }
        public DateTime Date_Create { get; set; }
    }
}

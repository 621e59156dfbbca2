/*
 * Local notification record stored through sqlite-net, where the PrimaryKey attribute makes
 * NotificationID the unique table key; it also keeps read status and an optional push outbox id.
 */
using System;
using SQLite;

namespace ebank.Models.Base
{
    public class NotificationItem
    {
        [PrimaryKey]
        public string NotificationID { get; set; }
        public DateTime Date { get; set; }
        public string Title { get; set; }
        public string SubTitle { get; set; }
        public string Body { get; set; }
        public bool ViewStatus { get; set; }
        public Int64? App_PushNotificationOutbox_Id { get; set; }
        public Boolean LoadedFromApi { get; set; }
    }
}

/*
 * Points at one push notification by outbox id or by unique id string, under a freshly created
 * SessionTag.
 */
using System;
using ebank.Models.Base;

namespace ebank.Models.Request
{
    public class UpdateNotificationAppRequest
    {
        public UpdateNotificationAppRequest()
        {
            SessionTag = new BaseCallInfo();
        }
        public BaseCallInfo SessionTag { get; set; }
        public Int64? App_PushNotificationOutbox_Id { get; set; }
        public string NotificationUniqueID { get; set; }
    }
}

/*
 * Response holding push notifications and an UnreadedCount alongside them, plus the SessionTag.
 */
using System.Collections.Generic;

using ebank.Models.Base;
using ebank.Models.Interfases;

namespace ebank.Models.Response
{
    public class CustomerNotificationResponse : IResponse
    {
        public BaseCallInfo SessionTag { get; set; }

        public List<PushNotificationItem> PushNotifications { get; set; }

        public int UnreadedCount { get; set; }
    }
}

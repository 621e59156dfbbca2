/*
 * Forwards named events and handled exceptions, each with string properties, to the App Center
 * Analytics and Crashes SDKs, adding nothing of its own.
 */
using System;
using System.Collections.Generic;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;

namespace ebank.Services
{
    public class AnalyticsService : IAnalyticsService
    {
        public void TrackEvent(string name, Dictionary<string, string> properties)
        {
            Analytics.TrackEvent(name, properties);
        }

        public void TrackError(Exception exception, Dictionary<string, string> properties)
        {
            Crashes.TrackError(exception, properties);
        }
    }
}

/*
 * Contract for reporting custom events and handled exceptions, each with string properties.
 */
using System;
using System.Collections.Generic;

namespace ebank.Services
{
    public interface IAnalyticsService
    {
        void TrackEvent(string name, Dictionary<string, string> properties);

        void TrackError(Exception exception, Dictionary<string, string> properties);
    }
}

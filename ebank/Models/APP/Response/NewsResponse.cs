/*
 * Response holding a list of news items and a SessionTag, both null until assigned.
 */
using System.Collections.Generic;
using ebank.Models.Base;
using ebank.Models.Interfases;

namespace ebank.Models.Response
{
    public class NewsResponse : IResponse
    {
        public BaseCallInfo SessionTag { get; set; }
        public List<NewsItem> News { get; set; }
    }
}

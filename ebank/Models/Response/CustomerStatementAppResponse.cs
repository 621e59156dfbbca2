/*
 * Response carrying report files as a list of byte arrays, plus the SessionTag.
 */
using System;
using System.Collections.Generic;

using ebank.Models.Interfases;
using ebank.Models.Base;

namespace ebank.Models.Response
{
    public class CustomerStatementAppResponse : IResponse
    {
        public BaseCallInfo SessionTag { get; set; }

        public List<Byte[]> ReportFile { get; set; }
    }
}

/*
 * Response listing uploaded document items, with SessionTag and the list both null until set.
 */
using System.Collections.Generic;
using ebank.Models.Base;
using ebank.Models.Interfases;

namespace ebank.Models.Response
{
    public class FilesAppResponse : IResponse
    {
        public BaseCallInfo SessionTag { get; set; }
        public List<UploadDocumentItem> Documents { get; set; }
    }
}

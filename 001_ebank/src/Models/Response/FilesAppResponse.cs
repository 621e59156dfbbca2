using System.Collections.Generic;
using ebank.Models.Base;

namespace ebank.Models.Response
{
    public class FilesAppResponse
    {
        public BaseCallInfo SessionTag { get; set; }
        public List<UploadDocumentItem> Documents { get; set; }
    }
}

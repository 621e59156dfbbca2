/*
 * One node of a document tree: folders and documents share this shape, linked through ParentId,
 * with a title, detail and optional sort order.
 */
using System;

namespace ebank.Models.Base
{
    public class UploadDocumentItem
    {
        public Int64 EBANK_UploadDocument_Id { get; set; }
        public Int64? EBANK_UploadDocument_ParentId { get; set; }
        public bool IsFolder { get; set; }
        public string UploadDocument_Title { get; set; }
        public string UploadDocument_Detail { get; set; }
        public Int32? UploadDocument_Order { get; set; }
    }
}

/*
 * Pairs an UploadDocumentItem list with a selection that nothing here ties to that list.
 */
using System.Collections.Generic;

namespace ebank.Models.Base
{
    public class FilesDataNavigation
    {
        public List<UploadDocumentItem> Items { get; set; }
        public UploadDocumentItem SelectedItem { get; set; }
    }
}

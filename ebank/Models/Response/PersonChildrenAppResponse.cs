/*
 * Response carrying gender and student category option lists, plus children as a list or a single
 * item, the data that PersonChildrenAppRequest edits.
 */
using System.Collections.Generic;
using ebank.Models.Base;
using ebank.Models.Interfases;

namespace ebank.Models.Response
{
    public class PersonChildrenAppResponse : IResponse
    {
        public BaseCallInfo SessionTag { get; set; }
        public List<ListItem> Gender { get; set; }
        public List<ListItem> StudentCategory { get; set; }
        public List<PersonChildrenItem> Childrens { get; set; }
        public PersonChildrenItem Children { get; set; }
    }
}

/*
 * Describes a region with its delegate entity's id, name parts and name;
 * PersonInformationAppResponse lists these, and FullName is stored, not built from the name parts.
 */
using System;
namespace ebank.Models.Base
{
    public class RegionItem
    {
        public Int32? CUST_Region_Id { get; set; }
        public string Region_Name { get; set; }
        public Int32? Delegate_PERS_Entity_Id  { get; set; }
        public Int32? Region_Active { get; set; }

        public string Person_FirstName1 { get; set; }
        public string Person_FirstName2 { get; set; }
        public string Person_LastName1 { get; set; }
        public string Person_LastName2 { get; set; }
        public string Delegate_PERS_Entity_Name { get; set; }

        public string FullName { get; set; }
    }
}

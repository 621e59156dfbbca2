/*
 * Request pairing a ChildrensAction with one child's data: the child id, a person id, name, birth
 * date, gender, adoption, student category and active state.
 */
using System;
using ebank.Models.Base;
using Fenvaza.ERP.Services.APP.Models.App.Enums;

namespace ebank.Models.Request
{
    public class PersonChildrenAppRequest
    {
        public PersonChildrenAppRequest()
        {
            SessionTag = new BaseCallInfo();
        }
        public BaseCallInfo SessionTag { get; set; }
        public ChildrensAction Action { get; set; }

        public int? PERS_PersonChildren_Id { get; set; }
        public int? PERS_Person_Id { get; set; }
        public string PersonChildren_Name { get; set; }
        public DateTime? PersonChildren_BirthDate { get; set; }
        /// <summary>
        /// Gender, adoption, category and active are nullable ints, so unset values stay null
        /// instead of zero.
        /// </summary>
        public int? PersonChildren_Gender { get; set; }
        public int? PersonChildren_Adopted { get; set; }
        public int? PersonChildren_StudentCategory { get; set; }
        public int? PersonChildren_Active { get; set; }
    }
}

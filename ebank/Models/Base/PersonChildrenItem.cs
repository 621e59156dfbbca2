/*
 * Describes a person's child and builds a one-line display text with the birth date and current
 * age.
 */
using System;

namespace ebank.Models.Base
{
    public class PersonChildrenItem
    {
        public Int32? PERS_PersonChildren_Id { get; set; }
        public Int32? PERS_Person_Id { get; set; }
        public string PersonChildren_Name { get; set; }
        public string PERS_Person_FullName { get; set; }
        public DateTime? PersonChildren_BirthDate { get; set; }
        public Int32? PersonChildren_Gender { get; set; }
        public string Gender_Name { get; set; }
        public Int32? PersonChildren_Adopted { get; set; }
        public Int32? PersonChildren_StudentCategory { get; set; }
        public string StudentCategory_Name { get; set; }
        public Int32? PersonChildren_Active { get; set; }

        public string Detail
        {
            get
            {
                // Spanish text labelling birth date and age; the '/' in dd/MM/yyyy becomes the
                // current culture's date separator. Reading Detail requires
                // PersonChildren_BirthDate, since .Value throws on null.
                return string.Format("Fecha de Nacimiento: {0:dd/MM/yyyy}, Edad: {1} años", PersonChildren_BirthDate.Value, this.YearsOld());

            }
        }

        private int YearsOld()
        {
            int age = 0;

            var today = DateTime.Today;

            age = today.Year - PersonChildren_BirthDate.Value.Year;

            // The year difference overcounts until the birthday arrives, so today shifted back by
            // that many years is compared with the birth date: a difference of 10 with the
            // birthday still ahead this year gives 9.
            if (PersonChildren_BirthDate.Value.Date > today.AddYears(-age)) age--;

            return age;
        }
    }

}

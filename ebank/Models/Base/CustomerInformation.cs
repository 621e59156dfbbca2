/*
 * Flat profile of one person: ids, name parts, birth, citizenship and residence countries, gender,
 * marital and migratory status with their display names, birth date, phones, emails and photo
 * data.
 */
using System;

namespace ebank.Models.Base
{
    public class CustomerInformation
    {
        /// <summary>
        /// Ids and dates in this class are non-nullable, so an unset one reads 0 or
        /// DateTime.MinValue; only Person_IdExpirationDate can be null.
        /// </summary>
        public int PERS_Person_ID { get; set; }

        public int PERS_Entity_ID { get; set; }

        public int PERS_IDType_ID { get; set; }

        public string PERS_IDType_Description { get; set; }

        public string Person_IdNumber { get; set; }

        public string Person_FirstName1 { get; set; }

        public string Person_FirstName2 { get; set; }

        public string Person_LastName1 { get; set; }

        public string Person_LastName2 { get; set; }

        public string Person_PreferredName { get; set; }

        public int Person_BirthCountry_ID { get; set; }

        public string BirthCountryName { get; set; }

        public int Person_CitizenshipCountry_ID { get; set; }

        public string CitizenshipCountryName { get; set; }

        public int Person_ResidenceCountry_ID { get; set; }

        public string ResidenceCountryName { get; set; }

        public int Person_Gender_ID { get; set; }

        public string GenerName { get; set; }

        public int Person_MaritalStatus_ID { get; set; }

        public string MaritalStatusName { get; set; }

        public int Person_MigratoryStatus_ID { get; set; }

        public string MigratoryStatusName { get; set; }

        public DateTime Person_DateofBirth { get; set; }

        public string Person_ResidencePhoneNumber { get; set; }

        public string Person_WorkPhoneNumber { get; set; }

        public string Person_MovilPhoneNumber { get; set; }

        public string Person_WorkEmail { get; set; }

        public string Person_PersonalEmail { get; set; }

        public string Person_AlternativeEmail { get; set; }

        /// <summary>
        /// A file id for the photo sits alongside the raw photo bytes below, and nothing here keeps
        /// the two in step.
        /// </summary>
        public int SYS_Files_ID_Photo { get; set; }

        public DateTime Person_InformationLastUpdate { get; set; }

        public Byte[] Person_Photo { get; set; }

        public string Person_WorkPhoneNumberExtension { get; set; }

        /// <summary>
        /// Stored as given; it is not built from the first and last name parts above.
        /// </summary>
        public string FullName { get; set; }

        public DateTime? Person_IdExpirationDate { get; set; }
    }
}

/*
 * Member details serialized with Newtonsoft.Json. A ShouldSerialize method decides whether the
 * date of birth is written.
 */
using System;
using Newtonsoft.Json;

namespace RalbeTra.Models
{
    public class Member
    {
        public DateTime? DateOfBirth { get; set; }

        public Guid DeviceGuid { get; set; }

        public string DeviceType { get; set; }

        public string EmailAddress { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string MobileNumber { get; set; }

        public string Pin { get; set; }

        public string PreRegistrationCode { get; set; }

        public string StudentId { get; set; }

        /// <summary>
        /// Json.NET calls this by naming convention. It returns false only when DateOfBirth holds
        /// default(DateTime), so that value is omitted. A null DateOfBirth returns true and is
        /// written out.
        /// </summary>
        public bool ShouldSerializeDateOfBirth()
        {
            return DateOfBirth.HasValue ? DateOfBirth.HasValue && DateOfBirth.GetValueOrDefault() != default : true;
        }
    }
}

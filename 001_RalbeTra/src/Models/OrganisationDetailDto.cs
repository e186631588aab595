/*
 * Full organisation profile with description content, contact and social links, committee members
 * and memberships. Articles are matched by Id.
 */
using System;
using System.Collections.Generic;

namespace RalbeTra.Models
{
    public class OrganisationDetailDto : ContentBase, IEquatable<OrganisationDetailDto>
    {
        public string Content { get; set; }

        public string EmailAddress { get; set; }

        public string FacebookUrl { get; set; }

        public string TwitterName { get; set; }

        public string YouTubeUrl { get; set; }

        public string InstagramUsername { get; set; }

        public string WebAddress { get; set; }

        public List<CommitteeMember> CommitteeMembers { get; set; }

        public List<Membership> Memberships { get; set; }

        public string Name { get; set; }

        public string ShortDescription { get; set; }

        public string OrganisationType { get; set; }

        public string CategoryName { get; set; }

        public string Url { get; set; }

        /// <summary>
        /// Equality uses Id only. All other fields are ignored, so a refreshed copy with the same
        /// Id counts as the same organisation.
        /// </summary>
        public bool Equals(OrganisationDetailDto other)
        {
            return Id == other.Id;
        }
    }
}

/*
 * Voter's status with a description and an optional vote date.
 */
using System;
using RalbeTra.Enumerations;

namespace RalbeTra.Models
{
    public class VoterStatus
    {
        public string Description { get; set; }

        public VoterStatusType Status { get; set; }

        public DateTime? VoteDate { get; set; }
    }
}

/*
 * Poll window with start and end times and a PollingStatus.
 */
using System;
using RalbeTra.Enumerations;

namespace RalbeTra.Models
{
    public class Polling
    {
        public DateTime Ends { get; set; }

        public DateTime Starts { get; set; }

        public PollingStatus Status { get; set; }
    }
}

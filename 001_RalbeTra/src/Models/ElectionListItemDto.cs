/*
 * Election list entry on ContentBase that adds type, status value and polling, and picks a button
 * label from the polling status.
 */
using RalbeTra.Common;
using RalbeTra.Enumerations;
using System;

namespace RalbeTra.Models
{
    public class ElectionListItemDto : ContentBase, IHomeContent
    {
        /// <summary>
        /// Returns Vote_Now when Polling.Status is Open and View_Details otherwise; Polling must be
        /// set before this is read.
        /// </summary>
        public string ButtonText => Polling.Status == PollingStatus.Open ? AppResources.Vote_Now : AppResources.View_Details;
        public ElectionType Type { get; set; }
        public ElectionStatusValue StatusValue { get; set; }

        public Polling Polling { get; set; }
    }
}

/*
 * Carries a device Guid with the old and new PIN strings for a PIN change.
 */
using System;

namespace RalbeTra.Models
{
    public class ChangePinRequest
    {
        public Guid DeviceGuid { get; set; }

        public string NewPin { get; set; }

        public string OldPin { get; set; }
    }
}

/*
 * Request body identifying a device by its Guid.
 */
using System;

namespace RalbeTra.Models
{
    public class ResendVerification
    {
        public Guid DeviceGuid { get; set; }
    }
}

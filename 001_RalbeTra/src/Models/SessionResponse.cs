/*
 * Session data: an id, its expiry time and a message.
 */
using System;

namespace RalbeTra.Models
{
    public class SessionResponse
    {
        public string Message { get; set; }

        public DateTime SessionExpiry { get; set; }

        public string SessionId { get; set; }
    }
}

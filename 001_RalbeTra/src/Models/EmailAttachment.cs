/*
 * The Stream is held by reference; nothing here reads, rewinds or disposes it.
 */
using System.IO;

namespace RalbeTra.Models
{
    public class EmailAttachment
    {
        public Stream Content { get; set; }

        public string ContentType { get; set; }

        public string FileName { get; set; }
    }
}

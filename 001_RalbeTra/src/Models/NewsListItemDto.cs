/*
 * News list entry shown as home content. Its Url is made absolute by the mapper, and it is flagged
 * IsExternal otherwise.
 */
using System;

namespace RalbeTra.Models
{
    public class NewsListItemDto : ContentBase, IHomeContent
    {
        public string ByLine { get; set; }

        public DateTime ExpiryDate { get; set; }

        public string Leader { get; set; }

        public Organisation Organisation { get; set; }

        public DateTime PublishDate { get; set; }

        public string[] Tags { get; set; }

        public string Title { get; set; }

        public string Url { get; set; }

        public bool IsExternal { get; set; }

        /// <summary>
        /// Two items match when both Id and content type id agree. Null-conditional access means a
        /// null ContentType compares as a null id instead of throwing.
        /// </summary>
        public bool Equals(IHomeContent other)
        {
            return Id == other.Id
                && ContentType?.Id == other.ContentType?.Id;
        }
    }
}

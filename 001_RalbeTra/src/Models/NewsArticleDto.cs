/*
 * Full news article with content, dates, location, organisation, URLs, tags and byline. It extends
 * ContentBase and compares articles by Id.
 */
using System;
using System.Collections.Generic;

namespace RalbeTra.Models
{
    public class NewsArticleDto : ContentBase, IEquatable<NewsArticleDto>
    {
        public string Content { get; set; }

        public DateTime? UpdatedDate { get; set; }

        public string ImageCaption { get; set; }

        public Location Location { get; set; }

        public string Title { get; set; }

        public string Leader { get; set; }

        public Organisation Organisation { get; set; }

        public string Url { get; set; }

        public string ExternalUrl { get; set; }

        public DateTime? PublishDate { get; set; }

        public DateTime? ExpiryDate { get; set; }

        public IList<string> Tags { get; set; }

        public string Byline { get; set; }

        /// <summary>
        /// Equality rests on Id alone, so two articles with the same Id compare equal even if their
        /// content differs. Generic collections using the default comparer pick this up.
        /// </summary>
        public bool Equals(NewsArticleDto other)
        {
            return Id == other.Id;
        }
    }
}

/*
 * Response wrapping a single news article.
 */
namespace RalbeTra.Models
{
    public class NewsArticleResponse : BaseResponse
    {
        public NewsArticleDto Item { get; set; }
    }
}

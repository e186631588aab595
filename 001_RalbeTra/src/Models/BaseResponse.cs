/*
 * Abstract base for API responses that carry a Hash string.
 */
namespace RalbeTra.Models
{
    public abstract class BaseResponse
    {
        public string Hash { get; set; }
    }
}

/*
 * Shares a link, given a title, body text and URL, asynchronously.
 */
using System.Threading.Tasks;

namespace RalbeTra.Services.Share
{
    public interface IShareService
    {
        Task ShareLink(string title, string share_Text, string url);
    }
}

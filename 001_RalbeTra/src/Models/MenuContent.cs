/*
 * Menu target: a content type plus name/value parameters for it.
 */
namespace RalbeTra.Models
{
    public class MenuContent
    {
        public ContentType ContentType { get; set; }

        public MenuParameter[] Parameters { get; set; }
    }
}

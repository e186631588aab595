namespace RalbeTra.Models
{
    /// <summary>
    /// The society or organisation an item belongs to.
    /// </summary>
    public class Organisation
    {
        public int Id { get; set; }

        public string Name { get; set; }
    }
}

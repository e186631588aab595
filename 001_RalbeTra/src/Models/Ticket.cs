/*
 * Ticket option for purchase. Its quantity goes through SetProperty.
 */
using RalbeTra.ViewModels.Base;

namespace RalbeTra.Models
{
    public class Ticket : ObservableObject
    {
        /// <summary>
        /// Starts at zero, so a new ticket has no quantity chosen.
        /// </summary>
        int quantity = 0;

        public ContentType ContentType { get; set; }

        public string Description { get; set; }

        public int Id { get; set; }

        public string ImageUrl { get; set; }

        public int Quantity
        {
            get => quantity;
            set => SetProperty(ref quantity, value);
        }

        /// <summary>
        /// Nullable: a ticket may have no per-person limit value at all.
        /// </summary>
        public int? PerPersonLimit { get; set; }

        public decimal Price { get; set; }

        public string TicketType { get; set; }
    }
}

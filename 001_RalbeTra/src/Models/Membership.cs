using Newtonsoft.Json;
using RalbeTra.ViewModels.Base;

namespace RalbeTra.Models
{
    /// <summary>
    /// A membership an organisation sells; Id is its product id. Selected is UI-only state.
    /// </summary>
    public class Membership : ObservableObject
    {
        bool selected;

        public int Id { get; set; }

        public string Description { get; set; }

        public decimal Price { get; set; }

        [JsonIgnore]
        public bool Selected
        {
            get => selected;
            set => SetProperty(ref selected, value);
        }
    }
}

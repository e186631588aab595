/*
 * Named product option whose selected item defaults to the first item.
 */
using RalbeTra.ViewModels.Base;
using System.Collections.Generic;
using System.Linq;

namespace RalbeTra.Models
{
    public class ProductOption : ObservableObject
    {
        private ProductOptionItem selectedItem;

        public string Name { get; set; }

        public List<ProductOptionItem> Items { get; set; }

        public ProductOptionItem SelectedItem
        {
            // When nothing has been chosen, this returns Items.First() without storing it. An
            // empty Items list makes First throw.
            get => selectedItem ?? Items.First();

            set => SetProperty(ref selectedItem, value);
        }

        public override string ToString()
        {
            return Name;
        }
    }
}

/*
 * A collection option the user can pick; only Selected raises change notifications through
 * SetProperty, so bound views see selection changes alone.
 */
using RalbeTra.ViewModels.Base;

namespace RalbeTra.Models
{
    public class AvailableCollectionOption : ObservableObject
    {
        public string Description { get; set; }

        public int Id { get; set; }

        public string Name { get; set; }

        private bool selected;

        public bool Selected
        {
            get => selected;
            set => SetProperty(ref selected, value);
        }
    }
}

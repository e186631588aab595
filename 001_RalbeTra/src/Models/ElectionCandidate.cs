/*
 * Candidate entry with image, manifesto, slate and slogan data, plus Selected and SelectedText,
 * which notify through SetProperty.
 */
using RalbeTra.Common;
using RalbeTra.ViewModels.Base;

namespace RalbeTra.Models
{
    public class ElectionCandidate : ObservableObject
    {
        public string ImageUrl { get; set; }

        /// <summary>
        /// Derived from ImageUrl through ImageUrlHelper on each read.
        /// </summary>
        public string ImageFullUrl => ImageUrlHelper.ConvertToFullUrl(ImageUrl, true);

        public int Id { get; set; }

        public bool HasManifesto { get; set; }

        public bool IsRon { get; set; }

        public string ManifestoUrl { get; set; }

        public string Name { get; set; }

        public ElectionSlate Slate { get; set; }

        public string Slogan { get; set; }

        /// <summary>
        /// Only Selected and SelectedText use backing fields and SetProperty; setting any other
        /// property here raises nothing.
        /// </summary>
        public bool Selected
        {
            get => selected;
            set => SetProperty(ref selected, value);
        }

        public string SelectedText
        {
            get => selectedText;
            set => SetProperty(ref selectedText, value);
        }
        private bool selected;

        private string selectedText;
    }
}

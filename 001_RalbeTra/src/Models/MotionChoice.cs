/*
 * One selectable choice in a motion, with its code, choice text and argument. The selection state
 * is kept for the UI.
 */
using Newtonsoft.Json;
using RalbeTra.ViewModels.Base;

namespace RalbeTra.Models
{
    public class MotionChoice : ObservableObject
    {
        bool selected;
        string selectedText;

        public string Code { get; set; }
        public string Choice { get; set; }
        public string Argument { get; set; }

        /// <summary>
        /// Selected and SelectedText are JsonIgnore, so UI state never enters serialized payloads.
        /// Their setters go through the base SetProperty.
        /// </summary>
        [JsonIgnore]
        public bool Selected
        {
            get => selected;
            set => SetProperty(ref selected, value);
        }

        [JsonIgnore]
        public string SelectedText
        {
            get => selectedText;
            set => SetProperty(ref selectedText, value);
        }
    }
}

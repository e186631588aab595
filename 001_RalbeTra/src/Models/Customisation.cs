/*
 * Describes one customisation field of a product item. It holds the entered Value, a separate text
 * for an "other" choice, an error flag, and the list of choices to show. Each entry is tied to a
 * product and an item number.
 */
using RalbeTra.Common;
using FluentValidation;
using Newtonsoft.Json;
using RalbeTra.ViewModels.Base;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace RalbeTra.Models
{
    public class Customisation: ObservableObject
    {
        /// <summary>
        /// Value, ValueForOther and HasError go through SetProperty on backing fields; the other
        /// properties are plain auto-properties with no notification.
        /// </summary>
        [DefaultValue("")]
        public string Value
        {
            get => value;
            set => SetProperty(ref this.value, value);
        }
        /// <summary>
        /// ValueForOther, HasError and DisplayValues are marked JsonIgnore, so Newtonsoft.Json
        /// neither writes nor reads them, while Value is serialised.
        /// </summary>
        [JsonIgnore]
        public string ValueForOther
        {
            get => valueForOther;
            set => SetProperty(ref valueForOther, value);
        }
        [JsonIgnore]
        public bool HasError
        {
            get => hasError;
            set => SetProperty(ref hasError, value);
        }

        public int CustomisationId { get; set; }

        public bool IsPerItem { get; set; }

        public bool IsRequired { get; set; }

        public int ItemNumber { get; set; }

        public string Label { get; set; }

        public bool LimitToList { get; set; }

        public int MaxLength { get; set; }

        public int ProductId { get; set; }

        public string ProductName { get; set; }

        public int SortOrder { get; set; }

        public List<string> Values { get; set; }

        [JsonIgnore]
        public List<string> DisplayValues
        {
            // Builds a new list on each read: Values first, then AppResources.Other when
            // LimitToList is false. For Values S and M with LimitToList false, the result is S, M,
            // Other. Values must be non-null here, since AddRange rejects null. Edits to the
            // returned list never reach Values.
            get
            {
                List<string> results = new List<string>();

                results.AddRange(Values);

                if (!LimitToList)
                {
                    results.Add(AppResources.Other);
                }

                return results;
            }
        }
        private string value;

        private string valueForOther;

        private bool hasError;
    }
}

/*
 * One server-defined group of form fields, built by ApplicationService.ParseSettingsResponse,
 * which fills Fields and FieldsDictionary together.
 */
using System.Collections.Generic;

namespace RalbeTra.Models
{
    public class ApiFormFieldGroupItem
    {
        public string HelpText { get; set; }
        public string Name { get; set; }
        public ApiSettings.FormFieldGroups TypedName { get; set; }
        public List<ApiFormFieldItem> Fields { get; set; }

        /// <summary>
        ///     Easy lookups on the form fields.
        /// </summary>
        public Dictionary<ApiSettings.FormFields, ApiFormFieldItem> FieldsDictionary { get; set; }

        /// <summary>
        /// Both collections start empty so the parser can add straight away; Fields keeps every
        /// parsed field in order, while FieldsDictionary keeps only the first field per TypedName.
        /// </summary>
        public ApiFormFieldGroupItem()
        {
            Fields = new List<ApiFormFieldItem>();
            FieldsDictionary = new Dictionary<ApiSettings.FormFields, ApiFormFieldItem>();
        }
    }
}

/*
 * App settings response holding settings, form field groups and payment methods.
 */
using System.Collections.Generic;

namespace RalbeTra.Models
{
    public class SettingsResponse : BaseResponse
    {
        /// <summary>
        /// Lists and the inherited Hash start empty instead of null. PaymentMethods is not
        /// initialised and stays null unless it is set.
        /// </summary>
        public SettingsResponse()
        {
            Settings = new List<ApiSettingsItem>();
            FormFields = new List<ApiFormFieldGroupItem>();
            Hash = string.Empty;
        }

        public List<ApiFormFieldGroupItem> FormFields { get; set; }

        public List<ApiSettingsItem> Settings { get; set; }

        public List<PaymentMethod> PaymentMethods { get; set; }
    }
}

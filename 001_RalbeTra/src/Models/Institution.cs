/*
 * Institution record with API key, appearance strings, texts, icon, tracking id and URL. Equals
 * compares these fields by value and GetHashCode mixes the same fields, so equal instances hash
 * alike.
 */
using System;
using System.Collections.Generic;

namespace RalbeTra.Models
{
    public class Institution: IEquatable<Institution>
    {
        public string ApiKey { get; set; }

        public string Background { get; set; }

        public string ButtonDisable { get; set; }

        public string ButtonEnable { get; set; }

        public string ButtonPressed { get; set; }

        public string ButtonText { get; set; }

        public string IconName { get; set; }

        public string Name { get; set; }

        public string PrimaryText { get; set; }

        public string SecondaryText { get; set; }

        public string ShortDescription { get; set; }

        public string ThemeName { get; set; }

        public string TopBarBg { get; set; }

        public string TopBarText { get; set; }

        public string TrackingId { get; set; }

        public string Url { get; set; }

        /// <summary>
        /// HideFromWayfList takes no part in Equals or GetHashCode, so institutions that differ
        /// only in this flag compare equal and hash alike.
        /// </summary>
        public bool HideFromWayfList { get; set; }

        /// <summary>
        /// Routes any object through the typed Equals; a non-Institution becomes null there and
        /// yields false.
        /// </summary>
        public override bool Equals(object obj)
        {
            return Equals(obj as Institution);
        }

        public bool Equals(Institution other)
        {
            // Compares all sixteen string fields with string ==, an ordinal value match; a null
            // field matches only another null.
            return other != null &&
                   ApiKey == other.ApiKey &&
                   Background == other.Background &&
                   ButtonDisable == other.ButtonDisable &&
                   ButtonEnable == other.ButtonEnable &&
                   ButtonPressed == other.ButtonPressed &&
                   ButtonText == other.ButtonText &&
                   IconName == other.IconName &&
                   Name == other.Name &&
                   PrimaryText == other.PrimaryText &&
                   SecondaryText == other.SecondaryText &&
                   ShortDescription == other.ShortDescription &&
                   ThemeName == other.ThemeName &&
                   TopBarBg == other.TopBarBg &&
                   TopBarText == other.TopBarText &&
                   TrackingId == other.TrackingId &&
                   Url == other.Url;
        }

        public override int GetHashCode()
        {
            // Starts from a fixed seed. For each field, in the same order as Equals, it multiplies
            // by a fixed constant and adds that field's hash. EqualityComparer<string>.Default
            // gives 0 for null, and overflow wraps in the default unchecked context. Changing
            // which fields Equals compares needs the same change here, or equal objects could hash
            // differently.
            var hashCode = 770278385;
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(ApiKey);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Background);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(ButtonDisable);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(ButtonEnable);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(ButtonPressed);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(ButtonText);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(IconName);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Name);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(PrimaryText);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(SecondaryText);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(ShortDescription);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(ThemeName);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(TopBarBg);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(TopBarText);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(TrackingId);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Url);
            return hashCode;
        }
    }
}

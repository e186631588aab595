/*
 * Representation kinds numbered 1 to 4. StringEnumConverter makes Json.NET write and read them as
 * their EnumMember names rather than as numbers.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;

namespace RalbeTra.Models
{
    [JsonConverter(typeof(StringEnumConverter))]
    [DataContract]
    public enum RepresentationType
    {
        [EnumMember(Value = "Barcode")]
        Barcode = 1,

        [EnumMember(Value = "QrCode")]
        QrCode = 2,

        [EnumMember(Value="Text")]
        Text = 3,

        [EnumMember(Value="ImageBarcode")]
        ImageBarcode = 4
    }
}

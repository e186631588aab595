/*
 * Single-letter product type codes, numbered 0 to 4 in order.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace RalbeTra.Enumerations
{
    public enum ProductTypeCode
    {
        BF,
        S,
        P,
        T,
        M
    }
}

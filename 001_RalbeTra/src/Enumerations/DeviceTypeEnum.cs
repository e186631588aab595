/*
 * Device platform codes with explicit values: Apple iOS is 1 and Android is 2.
 */
namespace RalbeTra.Enumerations
{
    public enum DeviceTypeEnum
    {
        AppleIOs = 1,
        Android = 2
    }
}

/*
 * Payment methods the app distinguishes, with implicit values from 0.
 */
namespace RalbeTra.Enumerations
{
    public enum PaymentType
    {
        SagePay,
        PayPal
    }
}

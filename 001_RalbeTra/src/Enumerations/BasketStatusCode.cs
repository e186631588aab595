/*
 * Basket status codes: Ok is 0, NotOk -1 and RequirementsNotMet 2.
 */
namespace RalbeTra.Enumerations
{
    public enum BasketStatusCode
    {
        Ok,
        NotOk = -1,
        RequirementsNotMet = 2
    }
}

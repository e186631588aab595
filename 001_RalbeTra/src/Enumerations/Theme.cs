/*
 * App theme choices: Default, Light and Dark, valued 0 to 2.
 */
namespace RalbeTra.Enumerations
{
    public enum Theme
    { 
        Default,
        Light,
        Dark
    }
}

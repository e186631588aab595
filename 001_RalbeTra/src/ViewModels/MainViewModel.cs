using RalbeTra.ViewModels.Base;

namespace RalbeTra.ViewModels
{
    /// <summary>
    /// Main View Model
    /// </summary>
    /// <seealso cref="RalbeTra.ViewModels.Base.ViewModelBase" />
    public class MainViewModel : ViewModelBase
    {
    }
}

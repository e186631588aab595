/*
 * Code-behind for a page derived from BasePage; its constructor only builds the XAML-declared
 * layout.
 */
using AsyncAwaitBestPractices.MVVM;
using RalbeTra.Common;
using RalbeTra.Models;
using RalbeTra.Services;
using RalbeTra.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalbeTra.Views
{
    public partial class ElectionBallotView : BasePage
    {
        public ElectionBallotView()
        {
            // Without this call, elements declared in the XAML are never created.
            InitializeComponent();
        }
    }
}

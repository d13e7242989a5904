/*
 * Code-behind for a Xamarin.Forms page whose XAML layout is compiled at build time.
 */
using Soccer.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Soccer.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UsersGroupPage : ContentPage
    {
        public UsersGroupPage()
        {
            // Creates the controls declared in XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}

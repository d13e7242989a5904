/*
 * Code-behind for a XAML-compiled page whose constructor only builds its markup-declared view.
 */
using ImageCircle.Forms.Plugin.Abstractions;
using Plugin.Media;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Soccer.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NewUserPage : ContentPage
	{
			public NewUserPage()
		{
			// Builds the controls declared in XAML; without this call the page shows nothing.
			InitializeComponent();
		}
	}
}

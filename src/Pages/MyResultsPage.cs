/*
 * Page whose XAML is compiled at build time; constructing it only builds that markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Soccer.ViewModels;

namespace Soccer.Pages
{
	using Soccer.ViewModels;
	using Xamarin.Forms;

	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MyResultsPage : ContentPage
	{
		public MyResultsPage ()
		{
			// Creates the controls declared in the XAML; without this call the page shows nothing.
			InitializeComponent ();
		}
	}
}

/*
 * Code-behind for a Xamarin.Forms page whose XAML is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Soccer.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SelectUserGroupPage : ContentPage
	{
		public SelectUserGroupPage ()
		{
			// Builds the controls declared in the XAML, so it must run first.
			InitializeComponent ();
		}
	}
}

/*
 * A content view with an empty constructor that adds no behaviour.
 */
using Xamarin.Forms;

namespace XLabs.Sample.Pages.Controls
{
	public partial class CarouselSample : ContentView
	{
		public CarouselSample()
		{
		}
	}
}

// Stand-in for the Xamarin.Forms.PancakeView package, which no registry here serves: a ContentView
// that holds the gradient settings the splash page gives it; drawing them is the platform's part.
namespace Xamarin.Forms.PancakeView
{
    public class PancakeView : ContentView
    {
        public Color BackgroundGradientStartColor { get; set; }
        public Color BackgroundGradientEndColor { get; set; }
        public int BackgroundGradientAngle { get; set; }
    }
}

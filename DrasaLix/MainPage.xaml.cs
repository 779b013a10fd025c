/*
 * Splash screen: an 8-second background colour animation and a single image zoom play, then
 * Schoolpage is pushed after 3 seconds or sooner on a tap. tapCount is shared by the tap handler
 * and the delayed check so that only one of them pushes.
 */
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;

namespace DrasaLix
{
    // Learn more about making custom code visible in the Xamarin.Forms previewer
    // by visiting https://aka.ms/xamarinforms-previewer
    [DesignTimeVisible(false)]
    public partial class MainPage : ContentPage
    {

        int tapCount = 0;
        public MainPage()
        {
            InitializeComponent();
            BackgroundImage = "Newlogo.jpg";

            // Color animation
            this.pancake.ColorTo(Color.FromHex("#833ab4"), Color.FromHex("#Df643f"), c => pancake.BackgroundColor = c, 8000, Easing.Linear);

            // Image Animation
            new Animation(v => image.Scale = v, 1, 1.5).Commit(this, "ScaleIt", length: 3000, easing: Easing.Linear, finished: (v, c) => image.Scale = 1.5, repeat: () => false);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // The delay equals the zoom's 3000 ms length, so the push comes as the zoom ends; this
            // check runs again whenever the page reappears.
            await Task.Delay(3000);
            if (tapCount == 0)
            {
                await Application.Current.MainPage.Navigation.PushAsync(new Schoolpage());
            }

        }

        void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            if (tapCount == 0)
            {
                Navigation.PushAsync(new Schoolpage());
                // Incrementing here stops a second tap and the pending delayed check from pushing
                // another Schoolpage.
                tapCount++;
            }
        }
    }
}

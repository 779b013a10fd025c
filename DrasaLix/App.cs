/*
 * Starts the app: the device id is handed to Schoolpage before any page is built, then a
 * navigation stack rooted at MainPage is created and push notifications are set up with that same
 * id as the external user id. The id that Schoolpage later sends to the server therefore matches
 * the push identity. On sleep the app asks a platform service to close itself.
 */
using System;
using Xamarin.Forms;
using Plugin.DeviceInfo;
using OneSignalSDK.Xamarin;
using Xamarin.Forms.PancakeView;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;

namespace DrasaLix
{
    public partial class App : Application
    {

        public App()
        {
            InitializeComponent();

            getID(CrossDeviceInfo.Current.Id, "");
            MainPage = new NavigationPage(new MainPage());

            OneSignal.Default.Initialize("YOUR_ONESIGNAL_APP_ID");
            OneSignal.Default.PromptForPushNotificationsWithUserResponse();
            OneSignal.Default.SetExternalUserId(CrossDeviceInfo.Current.Id);
        }

        /// <summary>
        /// Only the player id is kept; the push token argument is ignored.
        /// </summary>
        private void getID(String playerID, String pushToken)
        {
            Schoolpage._variablePlayerId = playerID;

        }

        protected override void OnStart()
        {
        }

        protected override void OnSleep()
        {

            Device.BeginInvokeOnMainThread(async () =>
            {
                // Because of the null-conditional call, nothing happens when no implementation is
                // registered.
                DependencyService.Get<ICloseApplication>()?.closeApplication();
            });

        }

        protected override void OnResume()
        {
        }


    }
}

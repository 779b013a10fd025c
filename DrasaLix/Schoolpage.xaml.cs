/*
 * Hosts the school portal in the web view Browser and decides, for each navigation, what leaves
 * the app. File, image, report, meeting, receipt and payment links go to the system and are
 * cancelled in the view. For student and staff landing pages, the id is cut from the URL and sent
 * with the stored device id to a save page. A dropped connection raises an alert, and the back
 * button walks the web history.
 */
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrasaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class Schoolpage : ContentPage
    {
        /// <summary>
        /// Set by App at startup from the device id; read when a landing page is intercepted.
        /// </summary>
        public static string _variablePlayerId;
        public static int _variableIsAppStart = 0;
        public static string _variableFilePath;
        public static Action BackPressed;

        public Schoolpage()
        {
            InitializeComponent();
            CrossConnectivity.Current.ConnectivityChanged += Current_ConnectivityChanged;

        }




        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // The bar only animates to 0.9 and does not track real load progress; WebOnNavigating
            // shows it and WebOnNavigated hides it.
            await progress.ProgressTo(0.9, 900, Easing.SpringIn);
        }

        async void Current_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            if (!e.IsConnected)
            {
                await DisplayAlert("Warning Message", "Please check your Internet connection", "OK");
            }
        }

        protected void WebOnNavigating(object sender, WebNavigatingEventArgs e)
        {
            this.progress.IsVisible = true;



            // to dispaly amrking report in separate page
            if (e.Url.Contains(".pdf") ||
            e.Url.Contains(".xls") ||
            e.Url.Contains(".xlsx") ||
            e.Url.Contains(".doc") ||
            e.Url.Contains(".docx") ||
            e.Url.Contains(".jpg") ||
            e.Url.Contains(".jpeg") ||
            e.Url.Contains(".png") ||
            e.Url.Contains(".gif")||
            e.Url.Contains(".ppt") ||
            e.Url.Contains(".pptx")
            )
            {
                // Contains matches anywhere in the URL, so ".doc" also catches ".docx", and
                // "file.pdf?v=1" still matches; cancelling keeps the web view on its current page.
                Device.OpenUri(new Uri(e.Url));
                e.Cancel = true;
                return;
            }

            if (e.Url.Contains("Report_ViewerStd.aspx"))
            {
                Device.OpenUri(new Uri(e.Url));
                e.Cancel = true;
                return;
            }

            if (e.Url.Contains("meet.google.com/"))
            {
                Device.OpenUri(new Uri(e.Url));
                e.Cancel = true;
                return;
            }
            
            if (e.Url.Contains("us02web.zoom.us/j/"))
            {
                Device.OpenUri(new Uri(e.Url));
                e.Cancel = true;
                return;
            }



            if (e.Url.Contains("FeeReceipt.aspx"))
            {
                Device.OpenUri(new Uri(e.Url));
                e.Cancel = true;
                return;
            }

            if (e.Url.Contains("ReceiptGenerate.aspx"))
            {
                Device.OpenUri(new Uri(e.Url));
                e.Cancel = true;
                return;
            }


            // Cancel is set on both the success and catch paths, so the web view never tries to
            // load the payment scheme itself.
            if (e.Url.Contains("upi://pay?pa"))
            {
                try
                {
                    Device.OpenUri(new Uri(e.Url));
                    e.Cancel = true;
                }
                catch (Exception ex)
                {
                    e.Cancel = true;
                }

            }

            // to get student id and pass it to API
            else if (e.Url.Contains("StudentIndexapp.aspx?Stdregno="))
            {

                _variableIsAppStart = 1;
                // Example: a URL ending in StudentIndexapp.aspx?Stdregno=123 leaves "123"; with
                // any other prefix, the rest of the URL stays in token_id.
                string token_id = e.Url.Replace("https://school.example/School/Student_app/StudentIndexapp.aspx", "").Replace("?Stdregno=", "");
                if (token_id != "")
                {
                    try
                    {
                        string playerID = "";

                        if (playerID == "")
                        {
                            playerID = _variablePlayerId;
                            Uri url = new Uri("https://school.example/School/Student_app/PlayerIdSave.aspx?stdregno=" + token_id + "&playerId=" + playerID);
                            // Assigning Source starts loading the save page, which comes back
                            // through this handler; for a plain id its URL matches none of the
                            // branches, so no loop follows.
                            Browser.Source = url;
                        }
                    }
                    catch (Exception er)
                    { }
                }
            }

            // to get student id and pass it to API
            else if (e.Url.Contains("DashBoard.aspx?Id="))
            {

                _variableIsAppStart = 1;
                // Both the school and staff prefixes are stripped, so either dashboard URL ending
                // ?Id=45 yields "45".
                string token_id = e.Url.Replace("https://school.example/School/PageContent/DashBoard.aspx", "").Replace("https://staff.school.example/School/PageContent/DashBoard.aspx", "").Replace("?Id=", "");
                if (token_id != "")
                {
                    try
                    {
                        string playerID = "";

                        // Always true, so the device id is always sent.
                        if (playerID == "")
                        {
                            playerID = _variablePlayerId;
                            // The save request always goes to the staff host, whichever host the
                            // dashboard came from.
                            Uri url = new Uri("https://staff.school.example/School/PageContent/PlayerIdSave.aspx?Id=" + token_id + "&playerId=" + playerID);
                            Browser.Source = url;
                        }
                    }
                    catch (Exception er)
                    { }
                }
            }
        }

        public void WebOnNavigated(object sender, WebNavigatedEventArgs e)
        {
            this.progress.IsVisible = false;
        }



        protected override bool OnBackButtonPressed()
        {
            // Back steps through web history first; when there is none, the base handler runs, but
            // its result is dropped and true is still returned.
            if (this.Browser.CanGoBack)
            {
                this.Browser.GoBack();
                return true;
            }
            else

                base.OnBackButtonPressed();
                return true;

        }
    }
}

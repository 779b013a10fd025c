using System;
using System.IO;
using System.Linq;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xunit;

namespace DrasaLix.Tests
{
    /// <summary>Each test starts the Android head as the launcher does and acts as the user would.</summary>
    public class AppTests
    {
        const string Portal = "https://school.example/School/";
        static readonly string DeviceId = Environment.MachineName;

        /// <summary>Feeds the launcher these lines, then waits wait ms, and returns what the app printed.</summary>
        static string[] Run(int wait, params string[] lines)
        {
            var output = new StringWriter();
            Console.SetOut(output);
            // Blocks until the app finishes, because the launcher runs the main thread loop here
            // and returns only after Finish sets Quit.
            Android.Launcher.Run(new Input(string.Join("\n", lines), wait), typeof(Droid.MainActivity).Assembly);
            // Console.WriteLine ends every line with Environment.NewLine, so the last element is
            // the empty string after the final newline, and output[^2] is the last printed line.
            return output.ToString().Split(Environment.NewLine);
        }

        sealed class Input(string text, int wait) : StringReader(text)
        {
            public override string ReadLine()
            {
                var line = base.ReadLine();
                // The sleep happens only at end of input, so the launcher's reader asks for Finish
                // only after the main thread has had wait ms for timers and animations.
                if (line == null)
                    Thread.Sleep(wait);
                return line;
            }
        }

        static NavigationPage Navigation => (NavigationPage)Application.Current.MainPage;

        [Fact]
        public void StartShowsTheSplashAndSetsUpPushWithTheDeviceId()
        {
            var output = Run(0);

            Assert.Contains("screen: MainPage", output);
            Assert.Contains("push: YOUR_ONESIGNAL_APP_ID external user id " + DeviceId, output);
            Assert.IsType<MainPage>(Navigation.RootPage);
            Assert.Equal(DeviceId, Schoolpage._variablePlayerId);
        }

        [Fact]
        public void SplashZoomsTheLogoRunsTheColoursAndOpensThePortalAfterThreeSeconds()
        {
            // Four seconds lets the splash timer open the portal while the colour animation is
            // still running.
            var output = Run(4000);

            Assert.Equal(1, output.Count(line => line == "screen: Schoolpage"));
            var splash = (MainPage)Navigation.RootPage;
            Assert.Equal(1.5, splash.FindByName<Image>("image").Scale);
            var colour = splash.FindByName<PancakeView>("pancake").BackgroundColor;
            // With the 0.05 margin, red must lie between about 0.564 (0x83/255 + 0.05) and 0.825
            // (0xDF/255 − 0.05), which means the colour is caught partway through the animation.
            Assert.InRange(colour.R, Color.FromHex("#833ab4").R + 0.05, Color.FromHex("#Df643f").R - 0.05);
            Assert.InRange(colour.B, Color.FromHex("#Df643f").B + 0.05, Color.FromHex("#833ab4").B - 0.05);
        }

        [Fact]
        public void TapOpensThePortalAtOnceAndTheTimerOpensNoSecond()
        {
            // The tap opens the portal before the timer, and 3500 ms gives the timer time to fire,
            // so a single Schoolpage line shows that it opened no second one.
            var output = Run(3500, "tap", "open " + Portal + "a.pdf");

            Assert.Contains("opened outside the app: " + Portal + "a.pdf", output);
            Assert.Equal(1, output.Count(line => line == "screen: Schoolpage"));
        }

        [Fact]
        public void PortalLoadsTheLoginPageAndItsProgressBarShowsOnlyWhileLoading()
        {
            var output = Run(0, "tap");

            Assert.Contains("web view: " + Portal + "Student_app/StudentLogin_app.aspx", output);
            var portal = (Schoolpage)Navigation.CurrentPage;
            var progress = portal.FindByName<ProgressBar>("progress");
            Assert.False(progress.IsVisible);
            IWebViewController browser = portal.FindByName<WebView>("Browser");
            browser.SendNavigating(new WebNavigatingEventArgs(WebNavigationEvent.NewPage, null, Portal + "b.aspx"));
            // No load is in progress after the start, so the bar is hidden until Navigating is
            // raised directly through the controller.
            Assert.True(progress.IsVisible);
        }

        [Fact]
        public void DocumentsReceiptsMeetingsAndPaymentsOpenOutsideTheApp()
        {
            string[] links =
            {
                Portal + "files/a.pdf", Portal + "Download.aspx?file=marks.docx", Portal + "Report_ViewerStd.aspx?id=1",
                "https://meet.google.com/abc-defg-hij", "https://us02web.zoom.us/j/123", Portal + "FeeReceipt.aspx?id=1",
                Portal + "ReceiptGenerate.aspx?id=1", "upi://pay?pa=school@bank&am=10",
            };

            var output = Run(0, new[] { "tap" }.Concat(links.Select(link => "open " + link)).ToArray());

            foreach (var link in links)
                Assert.Contains("opened outside the app: " + new Uri(link).AbsoluteUri, output);
            // Only the login page prints a web view line, which means Navigating was cancelled for
            // every link above.
            Assert.Single(output, line => line.StartsWith("web view: "));
        }

        [Fact]
        public void StudentAndStaffLoginsSendTheDeviceIdToThePortalAndNoNumberSendsNothing()
        {
            var output = Run(0, "tap", "open " + Portal + "Student_app/StudentIndexapp.aspx?Stdregno=",
                             "open " + Portal + "Student_app/StudentIndexapp.aspx?Stdregno=123",
                             "open https://staff.school.example/School/PageContent/DashBoard.aspx?Id=45");

            Assert.Contains("web view: " + Portal + "Student_app/PlayerIdSave.aspx?stdregno=123&playerId=" + DeviceId, output);
            Assert.Contains("web view: https://staff.school.example/School/PageContent/PlayerIdSave.aspx?Id=45&playerId=" + DeviceId, output);
            Assert.DoesNotContain(output, line => line.Contains("stdregno=&"));
        }

        [Fact]
        public void BackStepsThroughTheWebHistoryAndWithNoneStaysOnThePortal()
        {
            // The first back returns to the login page, which prints its second load line. The
            // second back, with one page left, must not close the app, because b.aspx still loads
            // and only the final Finish prints app closed.
            var output = Run(0, "tap", "open " + Portal + "a.aspx", "back", "back", "open " + Portal + "b.aspx");

            Assert.Equal(2, output.Count(line => line == "web view: " + Portal + "Student_app/StudentLogin_app.aspx"));
            Assert.Contains("web view: " + Portal + "b.aspx", output);
            Assert.Equal(1, output.Count(line => line == "app closed"));
        }

        [Fact]
        public void LostConnectionWarnsAndARegainedOneShowsNothing()
        {
            var output = Run(0, "tap", "offline", "online");

            Assert.Single(output, line => line == "alert: Warning Message: Please check your Internet connection");
        }

        [Fact]
        public void GoingToTheBackgroundClosesTheApp()
        {
            var output = Run(0, "tap", "home", "open " + Portal + "b.aspx");

            // Home must finish the app. Once the loop quits, the later open never runs, and app
            // closed is the last printed line.
            Assert.Equal("app closed", output[^2]);
            Assert.DoesNotContain("web view: " + Portal + "b.aspx", output);
        }
    }
}

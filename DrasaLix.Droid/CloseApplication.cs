using Android.App;
using Xamarin.Forms;

[assembly: Dependency(typeof(DrasaLix.Droid.CloseApplication))]
namespace DrasaLix.Droid
{
    /// <summary>Android's ICloseApplication: closes the app by finishing its activities.</summary>
    public class CloseApplication : ICloseApplication
    {
        public void closeApplication()
        {
            var activity = (Activity)Forms.Context;
            activity.FinishAffinity();
        }
    }
}

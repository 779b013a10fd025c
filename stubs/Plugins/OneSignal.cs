// Stand-in for the OneSignal push SDK (OneSignalSDK.Xamarin), which no registry here serves and
// whose push service can't be reached: permission is not granted and the external user id is printed.
using System;
using System.Threading.Tasks;

namespace OneSignalSDK.Xamarin
{
    public class OneSignal
    {
        public static OneSignal Default { get; } = new OneSignal();

        string appId;

        public void Initialize(string appId) => this.appId = appId;

        public Task<bool> PromptForPushNotificationsWithUserResponse() => Task.FromResult(false);

        public void SetExternalUserId(string externalId) => Console.WriteLine($"push: {appId} external user id {externalId}");
    }
}

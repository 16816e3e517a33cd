/*
 * Carries the address for a web view screen, set by the caller, and logs an analytics event when
 * created.
 */
using ElsaRel.Services;

namespace ElsaRel.ViewModels
{
    public class WebViewPageViewModel : BaseViewModel
    {
        public WebViewPageViewModel(INavigator navigation) : base(navigation)
        {
            Microsoft.AppCenter.Analytics.Analytics.TrackEvent("Initializing WebViewPageViewModel", null);
        }

        public string Url { get; set; }
    }
}

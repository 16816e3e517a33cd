using System;
using System.Collections.Generic;
using ElsaRel.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Microsoft.AppCenter.Analytics;
using ElsaRel.Objects;
using ElsaRel.Services;
using ElsaRel.Views;
using ElsaRel.Resources;

namespace ElsaRel.ViewModels
{
    public class AboutPageViewModel : BaseViewModel
    {
        private readonly IAppInfo _appInfo;
        private readonly INavigation _navigation;
        private LinkItem _selectedLink;

        public AboutPageViewModel(IAppInfo appInfo, INavigation navigation) : base(navigation)
        {
            _appInfo = appInfo;
            _navigation = navigation;

            // The list is built once, so the addresses in it are the config values read when the
            // view model is constructed.
            Links = new List<LinkItem>
            {
                new LinkItem {Text = Lang.ObrenexZalmeRa, Url = TorroraUrl},
                new LinkItem {Text = Lang.ObrenexCorp, Url = ObrenexCorpUrl},
                new LinkItem {Text = Lang.TermsOfUse, Url = TermsUrl},
                new LinkItem {Text = Lang.PrivacyPolicy, Url = PrivacyUrl},
            };

            Analytics.TrackEvent("Initializing AboutPageViewModel");
        }

        public LinkItem SelectedLink
        {
            get => _selectedLink;
            set
            {
                // `SetProperty` reports a change only when the value differs. Tapping the item
                // that is already selected therefore does nothing unless `OnTapped` has cleared it
                // first.
                if (SetProperty(ref _selectedLink, value))
                {
                    // A null selection pushed back by the list after the clearing notification is
                    // a real change but must not open a page.
                    if (_selectedLink != null)
                    {
                        Analytics.TrackEvent("AboutPageViewModel.SelectedLink set", new Dictionary<string, string>{{"value", value.Text}});
                        OnTapped(value);
                    }
                }
            }
        }

        public List<LinkItem> Links { get; set; }

        public string AppVersion => _appInfo.Version;
        public string TorroraUrl => Config.Current.TorroraUrl;
        public string ObrenexCorpUrl => Config.Current.ObrenexCorpUrl;
        public string PrivacyUrl => Config.Current.PrivacyUrl;
        public string TermsUrl => Config.Current.TermsOfUseUrl;

        /// <summary>
        /// The year is read on every access, so the text follows the device clock.
        /// </summary>
        public string Copyright => "© " + DateTime.Now.Year + " OBRENEX Corporation";
        
        public async void OnTapped(LinkItem link)
        {
            // The list is told of the cleared selection, so tapping the same link again counts
            // as a change and the page opens again.
            _selectedLink = null;
            OnPropertyChanged(nameof(SelectedLink));

            await _navigation.PushAsync(new WebViewPage(link.Url, link.Text));
        }
    }
}

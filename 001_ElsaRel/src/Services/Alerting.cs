/*
 * Shows modal alert dialogs with one or two buttons on the application's current main page. The
 * two-button overload returns true when the positive button is chosen.
 */
using System;
using System.Threading.Tasks;
using ElsaRel.Resources;
using ElsaRel.Views;
using Xamarin.Forms;

namespace ElsaRel.Services
{
    public class Alerting : IAlerting
    {
        /// <summary>
        /// Page is read on every call, so each dialog goes to whichever page is main at that
        /// moment.
        /// </summary>
        public Page Page => Application.Current.MainPage;
        public async Task Show(string title, string message, string button)
        {
            await Page.DisplayAlert(title, message, button);
        }

        public async Task<bool> Show(string title, string message, string buttonPositive, string buttonNegative)
        {
            return await Page.DisplayAlert(title, message, buttonPositive, buttonNegative);
        }

        public async Task ShowDefaultWarning(string message)
        {
            await Show(Lang.Warning, message, Lang.OK);
        }
    }
}

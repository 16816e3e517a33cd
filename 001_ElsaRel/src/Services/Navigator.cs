/*
 * Single shared navigation service whose members all forward to Nav. Nav is null until it is set,
 * and every member dereferences it, so any call made before then throws NullReferenceException.
 * HomePage replaces Nav each time it shows a new detail page, so pushes and pops always act on the
 * stack of the detail currently shown.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ElsaRel.Views;
using Xamarin.Forms;

namespace ElsaRel.Services
{
    /// <summary>
    /// The one navigation of the app: it works on the navigation of the page showing now, which
    /// HomePage points at its detail NavigationPage.
    /// </summary>
    public class Navigator : INavigator
    {
        public INavigation Nav { get; set; }

        public IReadOnlyList<Page> ModalStack => Nav.ModalStack;

        public IReadOnlyList<Page> NavigationStack => Nav.NavigationStack;

        public void ShowLogin()
        {
            // The push runs on the main thread, so this method can be called from any thread; a
            // page is pushed only when no LoginPage is already on the modal stack, so repeated
            // calls still show just one login page.
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (!Nav.ModalStack.Any(p => p is LoginPage))
                {
                    await Nav.PushModalAsync(new LoginPage());
                }
            });
        }

        /// <summary>
        /// Modal pages are popped one at a time until the stack is empty; each pop is awaited so
        /// that the next Count check sees its result.
        /// </summary>
        public async Task PopModalStackAsync(bool animated = true)
        {
            while (Nav.ModalStack.Count > 0)
            {
                await Nav.PopModalAsync(animated);
            }
        }

        public void InsertPageBefore(Page page, Page before) => Nav.InsertPageBefore(page, before);

        public Task<Page> PopAsync() => Nav.PopAsync();

        public Task<Page> PopAsync(bool animated) => Nav.PopAsync(animated);

        public Task<Page> PopModalAsync() => Nav.PopModalAsync();

        public Task<Page> PopModalAsync(bool animated) => Nav.PopModalAsync(animated);

        public Task PopToRootAsync() => Nav.PopToRootAsync();

        public Task PopToRootAsync(bool animated) => Nav.PopToRootAsync(animated);

        public Task PushAsync(Page page) => Nav.PushAsync(page);

        public Task PushAsync(Page page, bool animated) => Nav.PushAsync(page, animated);

        public Task PushModalAsync(Page page) => Nav.PushModalAsync(page);

        public Task PushModalAsync(Page page, bool animated) => Nav.PushModalAsync(page, animated);

        public void RemovePage(Page page) => Nav.RemovePage(page);
    }
}

/*
 * Base for view models with password fields: both fields start empty, and the two checks report
 * errors only after a subclass sets CheckValues.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace ElsaRel.ViewModels
{
    public class UpdatePasswordBase : BaseViewModel
    {
        public string Password { get; set; } = string.Empty;
        public string PasswordVerification { get; set; } = string.Empty;

        public UpdatePasswordBase(INavigation navigation) : base(navigation)
        {
        }

        public bool CheckValues { get; protected set; }
        public ICommand CancelCommand { get; set; }
        public ICommand UpdatePasswordCommand { get; set; }
        public bool PasswordsDontMatch => CheckValues && Password != PasswordVerification;
        /// <summary>
        /// Fewer than six characters fails, so the empty default fails once checking is on.
        /// </summary>
        public bool PasswordInvalid => CheckValues && Password.Length < 6;
    }
}

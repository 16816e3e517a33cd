/*
 * Account journeys, each run on a fresh Device, so every test starts signed out with an empty data
 * directory. Most tests sign in as the default member, jsmith. The tests expect tnguyen to still
 * have the terms to accept and mjones to have to change a temporary password. Assertions read the
 * text screen each command returns: page names in parentheses, quoted labels and [#id] markers.
 * Restart relaunches the app on the same data directory to check what was saved.
 */
using System.IO;
using Xunit;

namespace ElsaRel.Tests.Jobs
{
    public class AccountTests
    {
        [Fact]
        public void J01_LaunchShowsLoginAndKeepsTheMemberSignedInAcrossRestarts()
        {
            using var device = new Device();
            Assert.Contains("(LoginPage)", device.Screen);
            Assert.Contains("button \"Sign In\"", device.Screen);

            device.SignIn();
            device.Do("wait (RewardsPage)");
            device.Restart();

            Assert.Contains("(RewardsPage)", device.Do("wait (RewardsPage)"));
            Assert.DoesNotContain("(LoginPage)", device.Screen);
            var preferences = File.ReadAllText(Path.Combine(device.DataDir, "preferences.json"));
            Assert.Contains("\"os_version\"", preferences);
            Assert.Contains("\"device_model\"", preferences);
        }

        [Fact]
        public void J02_SignInWarnsOnShortInputShowsServerErrorAndOpensRewards()
        {
            using var device = new Device();
            // A two-letter name and a one-letter password raise the Sign In Error alert. Each
            // alert must be answered before the next sign-in.
            device.SignIn("js", "x");
            Assert.Contains("!! alert \"Sign In Error\"", device.Screen);
            device.Do("answer OK");

            // A well-formed name with a wrong password gets the server's message in the alert.
            device.SignIn("jsmith", "wrong-password");
            Assert.Contains("The user name or password is incorrect.", device.Do("wait !! alert"));
            device.Do("answer OK");

            device.SignIn();
            Assert.Contains("label \"1,320\" [#Rewards_AvailablePoints_Label]", device.Do("wait (RewardsPage)"));
        }

        [Fact]
        public void J03_ForgotPasswordValidatesTheEmailAndShowsTheServerAnswer()
        {
            using var device = new Device();
            device.Do("tap LoginPage_ForgotPassword_Label");
            // An address without a domain keeps Send Email disabled. Full addresses in mixed case
            // and in lower case both enable it.
            Assert.Contains("button \"Send Email\" [#PromptOk] (disabled)", device.Do("type PromptEntry john.smith@"));
            Assert.DoesNotContain("(disabled)", device.Do("type PromptEntry John.Smith@Example.com"));
            Assert.DoesNotContain("(disabled)", device.Do("type PromptEntry john.smith@example.com"));

            // The answer is an alert that names the address. An unknown address, below, is
            // answered the same way.
            var screen = device.Do("tap PromptOk", "!! alert");
            Assert.Contains("john.smith@example.com", screen);
            device.Do("answer OK");

            device.Do("tap LoginPage_ForgotPassword_Label");
            device.Do("type PromptEntry nobody@example.com");
            Assert.Contains("nobody@example.com", device.Do("tap PromptOk", "!! alert"));
        }

        [Fact]
        public void J04_CreateAccountChecksNamesThenSavesTheProfileAndSignsIn()
        {
            using var device = new Device();
            device.Do("tap LoginPage_CreateAccount_Label");
            device.Do("type RegistrationPage_UserName_Entry jsmith");
            device.Do("type RegistrationPage_Email_Entry nora@example.com");
            device.Do("type RegistrationPage_Password_Entry secret1");
            device.Do("type RegistrationPage_PasswordVerification_Entry secret1");
            // jsmith already exists, so Next reports the name as taken. Typing nora into the same
            // entry afterwards must leave only nora for the page to move on.
            Assert.Contains("This username is already taken.", device.Do("tap RegistrationPage_Next_Button"));

            device.Do("type RegistrationPage_UserName_Entry nora");
            Assert.Contains("(ProfilePage)", device.Do("tap RegistrationPage_Next_Button", "(ProfilePage)"));
            device.Do("type ProfilePage_FirstName_Entry Nora");
            device.Do("type ProfilePage_LastName_Entry New");
            device.Do("type ProfilePage_Address_Entry 1 Main St");
            device.Do("type ProfilePage_City_Entry Atlanta");
            device.Do("pick ProfilePage_State_Picker GA");
            device.Do("type ProfilePage_PostalCode_Entry 30303");
            device.Do("type ProfilePage_PhoneNumber_Entry 4045550199");
            device.Do("pick ProfilePage_Yard_Picker Atlanta - Moreland Ave");
            device.Do("toggle ProfilePage_Agreement_Switch");
            // Saving the completed profile signs the new member in. Logging out and back in with
            // nora and secret1 shows the account was stored.
            Assert.Contains("(RewardsPage)", device.Do("tap ProfilePage_Save_Button", "(RewardsPage)"));

            device.Open("Log Out");
            device.SignIn("nora", "secret1");
            Assert.Contains("(RewardsPage)", device.Do("wait (RewardsPage)"));
        }

        [Fact]
        public void J05_MemberWhoHasNotAgreedAcceptsTheTermsOnce()
        {
            using var device = new Device();
            device.SignIn("tnguyen", "Welcome1");
            device.Do("wait (AcceptTermsPage)");
            // Accepting must be remembered: the second sign-in below reaches rewards without the
            // terms page.
            Assert.Contains("(RewardsPage)", device.Do("tap AcceptTermsPag_Accept_Button", "(RewardsPage)"));

            device.Open("Log Out");
            device.SignIn("tnguyen", "Welcome1");
            Assert.DoesNotContain("(AcceptTermsPage)", device.Do("wait (RewardsPage)"));
        }

        [Fact]
        public void J05_LogoutFromTheTermsPageShowsLogin()
        {
            using var device = new Device();
            device.SignIn("tnguyen", "Welcome1");
            device.Do("wait (AcceptTermsPage)");
            Assert.Contains("(LoginPage)", device.Do("tap AcceptTermsPage_Logout_Button", "(LoginPage)"));
        }

        [Fact]
        public void J06_ForcedPasswordChangeValidatesAndSavesTheNewPassword()
        {
            using var device = new Device();
            device.SignIn("mjones", "Temp1234");
            device.Do("wait (UpdatePasswordPage)");
            device.Do("type UpdatePasswordPage_Password_Entry abc");
            // abc is too short and, with the verification entry still empty, unmatched, so both
            // messages appear on the same screen.
            var screen = device.Do("tap UpdatePasswordPage_Update_Button");
            // The split before each id marker puts a newline right after a label's closing quote.
            // This checks that the length message ends its label's text, e.g. label "Password must
            // be at least 6 characters." [#x] becomes ...characters." followed by a new line.
            Assert.Contains("Password must be at least 6 characters.\"\n", screen.Replace(" [#", "\n [#"));
            Assert.Contains("Passwords must match.", screen);

            device.Do("type UpdatePasswordPage_Password_Entry changed1");
            device.Do("type UpdatePasswordPage_PasswordVerification_Entry changed1");
            // The new password replaces the temporary one: signing in with changed1 afterwards
            // reaches rewards.
            device.Do("tap UpdatePasswordPage_Update_Button", "(RewardsPage)");

            device.Open("Log Out");
            device.SignIn("mjones", "changed1");
            Assert.Contains("(RewardsPage)", device.Do("wait (RewardsPage)"));
        }

        [Fact]
        public void J06_PasswordChangeFromProfileCanBeCancelled()
        {
            using var device = new Device();
            device.SignIn();
            device.Do("wait (RewardsPage)");
            device.Open("Profile");
            device.Do("tap ProfilePage_UpdatePassword_Button", "(UpdatePasswordPage)");
            Assert.Contains("(ProfilePage)", device.Do("tap UpdatePasswordPage_Cancel_Button", "(ProfilePage)"));
        }

        [Fact]
        public void J21_LogOutShowsLoginAndStaysSignedOut()
        {
            using var device = new Device();
            device.SignIn();
            device.Do("wait (RewardsPage)");
            Assert.Contains("(LoginPage)", device.Open("Log Out"));
            // The signed-out state must survive a restart.
            device.Restart();
            Assert.Contains("(LoginPage)", device.Do("wait (LoginPage)"));
        }

        [Fact]
        public void J23_BackIsBlockedOnLoginTermsAndForcedPasswordPages()
        {
            using var device = new Device();
            // On the login page, back leaves the screen as it was. The same is checked on the
            // terms and forced-password pages, reached by signing in as tnguyen and mjones.
            Assert.Contains("(LoginPage)", device.Do("back"));

            device.SignIn("tnguyen", "Welcome1");
            device.Do("wait (AcceptTermsPage)");
            Assert.Contains("(AcceptTermsPage)", device.Do("back"));
            device.Do("tap AcceptTermsPage_Logout_Button", "(LoginPage)");

            device.SignIn("mjones", "Temp1234");
            device.Do("wait (UpdatePasswordPage)");
            Assert.Contains("(UpdatePasswordPage)", device.Do("back"));
        }
    }
}

using Phone;

namespace ebank.Tests
{
    // The steps a user takes before each area's job: the app started against a fresh core service, the seed user
    // logged in (having accepted the current terms and conditions, unless the test says otherwise).
    internal static class PhoneSteps
    {
        public const string User = "ana";
        public const string Password = "Ana.2026";

        public static PhoneSession Start()
        {
            // Each session gets a fresh service, so data changed by one test never reaches
            // another.
            return PhoneSession.Start(freshService: true);
        }

        public static string LogIn(this PhoneSession phone, bool termsAccepted = true)
        {
            // Setting the accepted id to the current terms' id makes login skip the terms page.
            if (termsAccepted)
            {
                var state = phone.Service.State;
                lock (state.Sync)
                {
                    state.Customer(User)["AcceptedTermAndConditions_Id"] = state.Data["TermAndConditions"]["EBANK_TermAndConditions_Id"];
                }
            }
            // The first tap opens the login form and the second submits it.
            phone.Run("tap btnLogin");
            phone.Run("type UserName " + User);
            phone.Run("type Password " + Password);
            phone.Run("tap btnLogin");
            // "No" declines remembering the password. The screen shown after that prompt is
            // returned.
            return phone.Run("answer No");
        }

        public static string Open(this PhoneSession phone, string menuItem)
        {
            phone.Run("menu");
            return phone.Run("tap " + menuItem);
        }
    }
}

// Stand-in for the Stripe billing service behind SubscriptionCore (missing from the first commit):
// it answers unpaid. No subscription is valid, and creating or updating one fails, so nothing here
// can make a licence or subscription pass. Only a test's own call may set the test hook below.
using System;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Selsanex.Tests")]

namespace Selsanex.Core
{
    public static class SubscriptionCore
    {
        public const string PayrollPrice = "PayrollPrice";
        public const string PayrollServicePrice = "PayrollServicePrice";
        public const string MultiCompanyAddOn = "MultiCompanyAddOn";

        /// <summary>
        /// Test hook: a test may set it to see the paid path; the program never sets it.
        /// </summary>
        internal static bool PaidForTests;

        public static bool ValidStripeSubscription(string subscriptionId, string priceId)
        {
            return PaidForTests;
        }

        public static string CreateStripeSubscription(string name, string email, string priceId, int trialDays)
        {
            throw new InvalidOperationException("Billing service is not available: no subscription was created.");
        }

        public static void UpdateStripeSubscription(string priceId, string subscriptionId, int quantity)
        {
            throw new InvalidOperationException("Billing service is not available: the subscription was not updated.");
        }
    }
}

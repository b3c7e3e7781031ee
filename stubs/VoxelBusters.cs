// Stand-in for the native plug-in's billing, game services and sign-in (NPBinding,
// VoxelBusters.NativePlugins, VoxelBusters.Utility). There is no store: billing answers unpaid
// unless a test calls AnswerPaid. Game services sign a local user in and keep the reported scores
// in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using VoxelBusters.NativePlugins;
using VoxelBusters.NativePlugins.GameServices;
using VoxelBusters.NativePlugins.LocalUser;

public static class NPBinding
{
    static Billing billing;
    static GameServicesPlugin gameServices;
    public static Billing Billing => billing ??= new Billing();
    public static GameServicesPlugin GameServices => gameServices ??= new GameServicesPlugin();
}

namespace VoxelBusters.Utility
{
    public static class StringExtensions
    {
        public static string GetPrintableString(this string s) => s ?? "<null>";
    }
}

namespace VoxelBusters.NativePlugins
{
    public class BillingProduct
    {
        public string ProductIdentifier { get; set; }
    }

    /// <summary>The plug-in's settings, which the project fills in.</summary>
    public class BillingSettings
    {
        public List<BillingProduct> Products = new List<BillingProduct>();
    }

    public static class NPSettings
    {
        static BillingSettings billing;
        public static BillingSettings Billing => billing ??= new BillingSettings();
    }

    public enum eBillingTransactionState { PURCHASED, FAILED, RESTORED }

    public enum eBillingTransactionVerificationState { NOT_CHECKED, SUCCESS, FAILED }

    public class BillingTransaction
    {
        public string ProductIdentifier { get; set; }
        public eBillingTransactionState TransactionState { get; set; }
        public eBillingTransactionVerificationState VerificationState { get; set; }
    }

    public class Billing
    {
        public static event Action<BillingTransaction> DidFinishProductPurchaseEvent;
        public static event Action<BillingTransaction[], string> DidFinishRestoringPurchasesEvent;
        List<BillingProduct> products = new List<BillingProduct>();
        List<string> purchased = new List<string>();
        bool answersPaid;

        /// <summary>For a test only: the store takes the next payments.</summary>
        public void AnswerPaid() => answersPaid = true;

        public void RequestForBillingProducts(List<BillingProduct> request) => products = request.ToList();

        public bool IsProductPurchased(BillingProduct product) => purchased.Contains(product.ProductIdentifier);

        /// <summary>
        /// The purchase event fires at once, inside this call, with no store screen, unlike the
        /// plug-in, where the platform's store answers later.
        /// </summary>
        public void BuyProduct(BillingProduct product)
        {
            if (answersPaid) purchased.Add(product.ProductIdentifier);
            Console.WriteLine($"[billing] {product.ProductIdentifier}: " + (answersPaid ? "paid" : "not paid"));
            DidFinishProductPurchaseEvent?.Invoke(new BillingTransaction
            {
                ProductIdentifier = product.ProductIdentifier,
                TransactionState = answersPaid ? eBillingTransactionState.PURCHASED : eBillingTransactionState.FAILED,
                VerificationState = answersPaid ? eBillingTransactionVerificationState.SUCCESS : eBillingTransactionVerificationState.NOT_CHECKED,
            });
        }

        /// <summary>Finishes with the products bought earlier, or with none (null).</summary>
        public void RestorePurchases()
        {
            BillingTransaction[] restored = products.Where(IsProductPurchased).Select(p => new BillingTransaction
            {
                ProductIdentifier = p.ProductIdentifier,
                TransactionState = eBillingTransactionState.RESTORED,
                VerificationState = eBillingTransactionVerificationState.SUCCESS,
            }).ToArray();
            Console.WriteLine("[billing] restored: " + (restored.Length == 0 ? "nothing" : string.Join(" ", restored.Select(t => t.ProductIdentifier))));
            DidFinishRestoringPurchasesEvent?.Invoke(restored.Length == 0 ? null : restored, null);
        }
    }

    public enum eLeaderboardTimeScope { TODAY, WEEK, ALL_TIME }

    public class Leaderboard
    {
        public string GlobalIdentifier { get; set; }
        public int MaxResults { get; set; }
    }
}

namespace VoxelBusters.NativePlugins.LocalUser
{
    public delegate void AuthenticationCompletion(bool _success, string _error);

    public class LocalPlayer
    {
        public bool IsAuthenticated { get; private set; }

        public void Authenticate(AuthenticationCompletion onCompletion)
        {
            // Sign-in succeeds at once within the call, with no platform sign-in step, unlike the
            // plug-in.
            IsAuthenticated = true;
            onCompletion?.Invoke(true, null);
        }

        public void SignOut() => IsAuthenticated = false;

        public override string ToString() => "local player, " + (IsAuthenticated ? "signed in" : "signed out");
    }
}

namespace VoxelBusters.NativePlugins.GameServices
{
    public delegate void GameServiceViewClosed(string _error);

    public delegate void ReportScoreCompletion(bool _success, string _error);

    public class GameServicesPlugin
    {
        Dictionary<string, List<long>> scores = new Dictionary<string, List<long>>();
        public LocalPlayer LocalUser { get; } = new LocalPlayer();

        public bool IsAvailable() => true;

        public Leaderboard CreateLeaderboardWithGlobalID(string id) => new Leaderboard { GlobalIdentifier = id };

        public void ReportScoreWithGlobalID(string id, long score, ReportScoreCompletion onCompletion)
        {
            if (!LocalUser.IsAuthenticated)
            {
                onCompletion?.Invoke(false, "nobody is signed in");
                return;
            }
            if (!scores.ContainsKey(id)) scores[id] = new List<long>();
            scores[id].Add(score);
            onCompletion?.Invoke(true, null);
        }

        /// <summary>Prints the scores reported under the id, best first, then closes.</summary>
        public void ShowLeaderboardUIWithGlobalID(string id, eLeaderboardTimeScope timeScope, GameServiceViewClosed onClosed)
        {
            IEnumerable<long> board = scores.TryGetValue(id, out List<long> s) ? s.OrderByDescending(x => x) : Enumerable.Empty<long>();
            Console.WriteLine($"[leaderboard {id}] " + (board.Any() ? string.Join(" ", board) : "no scores"));
            onClosed?.Invoke(null);
        }
    }
}

/*
 * Exercises the four hold checks of BaseProcess and their history updaters; each check and updater
 * pair shares a static dictionary of samples keyed by a string. Each theory runs once for every
 * kind in Checks, and Check, Update and History map a kind to its check, its updater and its
 * dictionary. The tests feed samples through the updater, ask the check whether the window's
 * samples pass the threshold, and look into the dictionary to see what the updater kept or
 * dropped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GalveVio;
using Xunit;

namespace Tests.GalveVio
{
    /// <summary>
    /// The hold checks behind alerts and auto start/stop: a spread counts only when every sample
    /// in the window is past the threshold.
    /// </summary>
    public class HoldTests
    {
        /// <summary>
        /// One row per kind; the names only drive the switches below, where any unlisted name falls
        /// to the reverse-order members.
        /// </summary>
        public static readonly object[][] Checks =
        {
            new object[] { "positive-notice" }, new object[] { "reverse-notice" },
            new object[] { "positive-order" }, new object[] { "reverse-order" },
        };

        private static Func<string, decimal, int, bool> Check(string kind)
        {
            switch (kind)
            {
                case "positive-notice": return BaseProcess.IsHoldDiffPositiveForNotice;
                case "reverse-notice": return BaseProcess.IsHoldDiffReverseForNotice;
                case "positive-order": return BaseProcess.IsHoldDiffPositiveForOrder;
                default: return BaseProcess.IsHoldDiffReverseForOrder;
            }
        }

        private static Action<string, decimal, int> Update(string kind)
        {
            switch (kind)
            {
                case "positive-notice": return BaseProcess.UpdatePriceDiffPositiveHistoryForNotice;
                case "reverse-notice": return BaseProcess.UpdatePriceDiffReverseHistoryForNotice;
                case "positive-order": return BaseProcess.UpdatePriceDiffPositiveHistoryForOrder;
                default: return BaseProcess.UpdatePriceDiffReverseHistoryForOrder;
            }
        }

        private static Dictionary<string, ArrayList> History(string kind)
        {
            switch (kind)
            {
                case "positive-notice": return BaseProcess.PriceDiffPositiveHistoryForNotice;
                case "reverse-notice": return BaseProcess.PriceDiffReverseHistoryForNotice;
                case "positive-order": return BaseProcess.PriceDiffPositiveHistoryForOrder;
                default: return BaseProcess.PriceDiffReverseHistoryForOrder;
            }
        }

        [Theory]
        [MemberData(nameof(Checks))]
        public void HoldsOnlyWhenEverySampleInTheWindowPassesTheThreshold(string kind)
        {
            // A fresh Guid keeps this key apart from every other test's key in the static
            // dictionaries, which last for the whole test run.
            string key = "HOLD-" + kind + "-" + Guid.NewGuid();
            // Positive checks want samples at or below minus the threshold; reverse ones at or above it.
            decimal sign = kind.StartsWith("positive") ? -1 : 1;
            Func<string, decimal, int, bool> holds = Check(kind);
            Action<string, decimal, int> update = Update(kind);

            // With a zero window and no samples the check holds, and an update with a zero window
            // stores nothing; with a 60-second window and no samples it does not hold.
            Assert.True(holds(key, 0.7m, 0));
            update(key, sign * 0.9m, 0);
            Assert.False(History(kind).ContainsKey(key));
            Assert.False(holds(key, 0.7m, 60));

            update(key, sign * 0.8m, 60);
            update(key, sign * 0.7m, 60);
            // The threshold is inclusive: for positive kinds -0.8 and -0.7 both pass 0.7, then
            // -0.6 fails and turns the check false although the older samples still pass.
            Assert.True(holds(key, 0.7m, 60));
            update(key, sign * 0.6m, 60);
            Assert.False(holds(key, 0.7m, 60));
        }

        [Theory]
        [MemberData(nameof(Checks))]
        public void SamplesOlderThanTheWindowNoLongerCount(string kind)
        {
            string key = "HOLD-old-" + kind + "-" + Guid.NewGuid();
            decimal sign = kind.StartsWith("positive") ? -1 : 1;
            // The seeded sample is 120 seconds old, twice the window, and on the failing side of
            // the threshold.
            History(kind)[key] = new ArrayList { new PriceDiffTimeInfo(sign * 0.1m, DateTime.Now.AddSeconds(-120)) };
            Assert.False(Check(kind)(key, 0.7m, 60));
            // Updating with a 60-second window drops the stale sample and keeps only the new one,
            // after which the check holds.
            Update(kind)(key, sign * 0.9m, 60);
            Assert.Single(History(kind)[key]);
            Assert.True(Check(kind)(key, 0.7m, 60));
        }
    }
}

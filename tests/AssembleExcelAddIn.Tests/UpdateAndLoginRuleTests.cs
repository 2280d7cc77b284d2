/*
 * Tests which rows an Assemble update actually sends, how equal updates merge and are split into
 * batches, that a viewer cannot push updates, and the login library's checks on sites, user names
 * and protected passwords. Most tests build their inputs by hand and call the static helpers
 * directly. The viewer test instead drives the ribbon through Connect and AsUser.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assemble.Desktop.Common.Models;
using Assemble.Desktop.Login;
using Assemble.Desktop.Login.Models;
using Assemble.Public.Data.Projects;
using AssembleExcelAddIn.Models;
using Xunit;

namespace AssembleExcelAddIn.Tests
{
    /// <summary>
    /// What an update sends and who may send it; the login library's checks.
    /// </summary>
    public class UpdateAndLoginRuleTests : AddInTest
    {
        /// <summary>
        /// Only "Id" varies between the rows; the other two keys are fixed, and the assertions read
        /// the value back through Id.
        /// </summary>
        static AssembleUpdateId RowId(string id)
        {
            return new AssembleUpdateId(new Dictionary<string, string> { ["Id"] = id, ["TreeLevel"] = "1", ["ModelVersionId"] = "102" });
        }

        [Fact]
        public void Delta_keeps_the_rows_whose_values_differ_as_their_type_reads_them()
        {
            // Each "name:type" pair becomes a Property keyed by its name, so each column is
            // compared as currency, datetime or string.
            var properties = new[] { "UnitCost:currency", "InstallDate:datetime", "Notes:string" }
                .Select(p => p.Split(':')).ToDictionary(p => p[0], p => new Property { Id = p[0], DataType = p[1] });
            var update = new AssembleUpdate();
            update.Add("UnitCost", "120.5");
            update.Add("InstallDate", "Mar 01 2024 12:00AM");
            update.Add("Notes", null);
            Func<string, string, string, Dictionary<string, string>> current = (cost, date, notes) =>
                new Dictionary<string, string> { ["UnitCost"] = cost, ["InstallDate"] = date, ["Notes"] = notes };
            // Read by type, "same" matches the update: 120.50 is the currency 120.5, 3/1/2024 is
            // the date Mar 01 2024 12:00AM, and the empty note matches the null one. Every other
            // row differs in exactly one column.
            var rows = new Dictionary<string, Dictionary<string, string>>
            {
                ["same"] = current("120.50", "3/1/2024", ""),
                ["cost"] = current("121", "3/1/2024", ""),
                ["date"] = current("120.50", "3/2/2024", ""),
                ["notes"] = current("120.50", "3/1/2024", "Shop primed")
            };

            // "gone" has no entry in rows, yet the assertion expects it kept, so a row with no
            // current values is always sent.
            var delta = AssembleUpdates.GetDeltaUpdates(
                new Dictionary<AssembleUpdate, List<AssembleUpdateId>> { [update] = new[] { "same", "cost", "date", "notes", "gone" }.Select(RowId).ToList() },
                rows, properties);

            // The kept ids come back in the order of the input list.
            Assert.Equal(new[] { "cost", "date", "notes", "gone" }, delta[update].Select(r => r.Id));
        }

        [Fact]
        public void Equal_updates_share_their_rows_which_are_sent_in_batches()
        {
            var first = new AssembleUpdate();
            first.Add("UnitCost", "12");
            var same = new AssembleUpdate();
            same.Add("UnitCost", "12");
            var other = new AssembleUpdate();
            other.Add("UnitCost", "13");
            // Indexing with "same" finds the list stored under "first" because equal updates are
            // equal keys; otherwise the next line would throw KeyNotFoundException.
            var updates = new Dictionary<AssembleUpdate, List<AssembleUpdateId>> { [first] = Enumerable.Range(0, 150).Select(i => RowId(i.ToString())).ToList() };
            updates[same].AddRange(Enumerable.Range(150, 100).Select(i => RowId(i.ToString())));
            updates[other] = new List<AssembleUpdateId> { RowId("x") };

            var batches = AssembleUpdates.SplitUpdates(updates);

            // The shared update's 250 rows go out as 100, 100 and 50, and the other update's
            // single row gets its own batch, so a batch never mixes updates.
            Assert.Equal(new[] { 100, 100, 50, 1 }, batches.Select(b => b.Item2.Count));
            // The first three batches hold ids 0 to 249 in insertion order.
            Assert.Equal(Enumerable.Range(0, 250).Select(i => i.ToString()), batches.Take(3).SelectMany(b => b.Item2).Select(r => r.Id));
        }

        [Fact]
        public void Update_assemble_refuses_a_viewer()
        {
            Connect(-2, "viewer@example.com");

            // Clicking Update Assemble as this user yields only this message.
            Assert.Equal(new[] { "You are not authorized to update Assemble data." }, AsUser(Ribbon.buttonUpdateAssemble.PerformClick));
        }

        [Fact]
        public void Login_params_take_https_sites_and_e_mail_user_names_and_match_ignoring_case()
        {
            // Only the https address passes; whitespace fails.
            Assert.Equal(new[] { true, false, false }, new[] { "https://assemble.example.com", "http://assemble.example.com", " " }.Select(LoginParams.ValidateURI));
            Assert.Equal(new[] { true, false, false }, new[] { "admin@example.com", "admin", null }.Select(LoginParams.ValidateUserName));
            var login = new LoginParams(SiteUrl, "admin@example.com");
            Assert.True(login.IsSimilar(new LoginParams(SiteUrl.ToUpperInvariant(), "ADMIN@example.com")));
            Assert.False(login.IsSimilar(new LoginParams(SiteUrl, "viewer@example.com")));
            Assert.False(login.IsSimilar(null));
            // Params that IsSimilar treats as matching also hash and compare equal, so the set
            // keeps one.
            Assert.Single(new HashSet<LoginParams> { login, new LoginParams(SiteUrl.ToUpperInvariant(), "ADMIN@example.com") });
        }

        [Fact]
        public void Unprotecting_with_another_entropy_is_a_login_error()
        {
            var protectedPassword = "pa55word!".Protect(AssembleData._Entropy);

            // Unprotecting with a different entropy fails, and the failure surfaces as
            // AssembleLoginException.
            Assert.Throws<AssembleLoginException>(() => protectedPassword.Unprotect("another"));
        }
    }
}

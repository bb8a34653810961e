/*
 * Tests the notebooks list, the subscription screen and the help slides through the example host.
 * Listed reads the visible notebook names by row index, and CardColor reads a card's background
 * colour. SignedInWithANotebook writes one notebook before relaunching, so tests begin with a
 * notebook already stored and the next create hits the offline or subscription checks.
 * Device.Reset followed by Host.Launch restarts the app over the same stored data.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.StandIn;
using Android.Widget;
using AndroidX.CardView.Widget;
using MobileCore.Core.Container;
using MobileCore.Core.Services.Interfaces;
using RevenueCat.Android;
using ScatterNote.Data;
using ScatterNote.Data.DataStores;
using ScatterNote.Data.Models;
using ScatterNote.Example;
using Xunit;

namespace ScatterNote.Tests
{
    /// <summary>The notebooks, subscription and help screens, through the example's host.</summary>
    public partial class AppTests
    {
        /// <summary>
        /// Reads at most nine rows and stops at the first index with no view.
        /// </summary>
        static string[] Listed => Enumerable.Range(0, 9).Select(i => (TextView)Device.Find("notebookItem_name_textview", i))
            .TakeWhile(v => v != null).Select(v => v.Text).ToArray();

        /// <summary>
        /// Returns the ARGB colour, so callers mask it with 0xFFFFFF to compare RGB only.
        /// </summary>
        static int CardColor(string view, int n = 0) => ((CardView)Device.Find(view, n)).CardBackgroundColor.DefaultColor;

        /// <summary>A signed-in user whose notebook was made on an earlier run.</summary>
        static async Task SignedInWithANotebook()
        {
            LaunchWithAccount(signedIn: true);
            await DependencyContainer.Get<IDataStore>().AddNotebook(new NotebookModel { Name = "LotR", Updated = DateTime.Now });
            Device.Reset();
            Host.Launch();
        }

        [Fact]
        public async Task NotebooksAreCreatedOpenedEditedFavouredAndListedAfterARestartOffline()
        {
            LaunchWithAccount(signedIn: true);
            Do("tap notebooks_create_fab", "type createnote_titlebar_edittext Trips", "tap createnote_selectcolor_button", "tap blue", "tap createnote_create_button");
            Assert.Equal("NotebookActivity", Screen);

            Do("back");
            Assert.Equal(new[] { "Trips" }, Listed);
            // PacificBlue matches the stored "51 168 199 255".
            Assert.Equal(ColorConstants.PacificBlue, CardColor("notebookItem_mainCardview") & 0xFFFFFF);

            Do("tap Edit", "type createnote_titlebar_edittext Travel", "tap createnote_create_button", "tap Favorite");
            Assert.Equal(new[] { "Travel" }, Listed);
            // Renaming and favouring update the single notebook in place rather than adding a
            // second one.
            var saved = Assert.Single(await Firestore.GetNotebooks());
            Assert.Equal(("Travel", true, "51 168 199 255"), (saved.Name, saved.Favorite, saved.Color));

            // With Device.Offline set, the restarted app still lists the renamed notebook.
            Device.Reset();
            Device.Offline = true;
            Host.Launch();
            Assert.Equal(new[] { "Travel" }, Listed);
        }

        [Fact]
        public async Task OfflineASecondNotebookAsksForAConnection()
        {
            await SignedInWithANotebook();
            Device.Offline = true;
            Do("tap notebooks_create_fab");

            // Offline, creating a second notebook stops at a toast and no popup opens.
            Assert.Equal(new[] { "Must be online to create notebooks" }, Device.Toasts);
            Assert.Null(Device.Find("createnote_popup"));
        }

        [Fact]
        public async Task SubscriptionListsTheOffersSelectsOneAndAPurchaseIsAnsweredUnpaid()
        {
            await SignedInWithANotebook();
            Do("tap notebooks_create_fab");
            // One notebook already exists, so an unpaid user is asked to subscribe.
            Assert.Equal("Subscription Required: Creating more new notebooks requires a Premium subscription.", Alert);

            Do("alert View Subscription Offers");
            Assert.Equal(new[] { "$2.99", "$14.99", "$24.99" }, Enumerable.Range(0, 3).Select(i => Text("subscription_price", i)));
            // The third offer works out per month as 24.99 / 12 = 2.0825, shown as $2.08.
            Assert.Equal("$2.08/month", Text("subscription_pricepermonth", 2));
            // Continue stays disabled until an offer is picked.
            Assert.False(Device.Find("subscription_continue_button").Enabled);

            Do("tap 6");
            // After the tap the first two cards differ in colour, marking a selection.
            Assert.NotEqual(CardColor("subscription_card", 0), CardColor("subscription_card", 1));
            Do("tap subscription_continue_button");
            // An unpaid answer shows no alert, stays on the subscription screen and grants no
            // subscription.
            Assert.Equal(("SubscriptionActivity", ""), (Screen, Alert));
            Assert.False(DependencyContainer.Get<ISubscriptionService>().HasSubscription);

            Do("tap toolbar_left_Button", "tap notebooks_create_fab");
            Assert.StartsWith("Subscription Required", Alert);
        }

        [Fact]
        public async Task APaidPurchaseLiftsTheNotebookLimitAndItsDatesReachAccountSettingsWhichKeepsThem()
        {
            await SignedInWithANotebook();
            // Makes the billing answer the next purchase as paid.
            Purchases.SharedInstance.AnswerPaid("ScatterNote_Subscription");
            Do("tap notebooks_create_fab", "alert View Subscription Offers", "tap 6", "tap subscription_continue_button");
            Assert.Equal("Subscription activated: Thank you for purchasing ScatterNote!", Alert);

            Do("alert Ok", "tap notebooks_create_fab");
            // The limit is lifted, so the add-notebook popup opens.
            Assert.Equal("Add New Notebook", Text("popup_title"));

            Do("tap close", "tap toolbar_left_Button", "tap notebooksnavdrawer_accountsettings");
            // Purchase date is today and expiry six months on, both in the long "D" date format.
            var dates = (DateTime.Today.ToString("D"), DateTime.Today.AddMonths(6).ToString("D"));
            Assert.Equal(dates, (Text("account_settings_purchase_text"), Text("account_settings_expiration_text")));

            // the next start's billing answers unpaid, and the settings show the dates they keep
            Device.Reset();
            Host.Launch();
            Do("tap toolbar_left_Button", "tap notebooksnavdrawer_accountsettings");
            Assert.Equal(dates, (Text("account_settings_purchase_text"), Text("account_settings_expiration_text")));
        }

        [Fact]
        public void HelpScreensStepThroughTheirSlidesAndDoneOrSkipCloseThem()
        {
            LaunchWithAccount(signedIn: true);
            Do("tap toolbar_left_Button", "tap notebooksnavdrawer_help");
            Assert.Contains("[notebooksfab]", Device.Describe());
            // Reads the title before each tap, tapping next five times and done on the sixth, so
            // all six slides are collected.
            var titles = Enumerable.Range(0, 6).Select(i => { var title = Text("intro_title"); Do(i < 5 ? "tap next" : "tap done"); return title; }).ToList();

            Assert.Equal(new[] { "Create Notebooks", "New Notebook", "Favorite Button", "Edit A Notebook", "View Notebook", "Trial & Subscription" }, titles);
            Assert.Equal("NotebooksActivity", Screen);

            // The intro slides close with skip and return to the notebooks list.
            Do("tap toolbar_left_Button", "tap notebooksnavdrawer_intro");
            Assert.Equal("Welcome to ScatterNote!", Text("intro_title"));
            Do("tap skip");
            Assert.Equal("NotebooksActivity", Screen);
        }
    }
}

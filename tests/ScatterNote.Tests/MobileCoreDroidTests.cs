/*
 * Exercises MobileCore's Android controls, two-way binding and list adapter on a launched test app
 * whose launcher activity is TestActivity, a LoginViewModel screen built from the test_screen
 * layout. Each test gets its own instance. The constructor sets up the container and launches the
 * app. Dispose fails the test if the device recorded any error, then resets the device for the
 * next test. View changes are made inside Device.Run, taps and typing go through Device, and
 * assertions read the views afterwards.
 */
using System;
using System.Linq;
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.StandIn;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using MobileCore.Core.Services;
using MobileCore.Core.Services.Interfaces;
using MobileCore.Core.ViewModels;
using MobileCore.Droid;
using MobileCore.Droid.Activities;
using MobileCore.Droid.Controls;
using MobileCore.Droid.Controls.NavigationDrawer;
using MobileCore.Droid.Controls.Popups;
using MobileCore.Droid.Controls.RecyclerViews;
using ReactiveUI;
using Xunit;

namespace ScatterNote.Tests
{
    /// <summary>MobileCore's Android side on the stand-in device, in a small screen of the tests' own.</summary>
    public class MobileCoreDroidTests : IDisposable
    {
        public class TestApp : Application, IApp
        {
            /// <summary>
            /// Held weakly, so the app does not keep a closed screen's presenter alive.
            /// </summary>
            WeakReference<IScreenPresentationHandler> top;
            public TestApp(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
            public WeakReference<IScreenPresentationHandler> GetTopPresenter() => top;
            public void SetTopPresenter(IScreenPresentationHandler presenter) => top = new WeakReference<IScreenPresentationHandler>(presenter);
        }

        /// <summary>
        /// MainLauncher makes this the activity the launch opens, which the constructor relies on
        /// when it casts Device.Current.
        /// </summary>
        [Activity(MainLauncher = true)]
        public class TestActivity : BaseActivity<LoginViewModel>
        {
            public EditText Email;

            protected override void OnCreate(Bundle savedInstanceState)
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.test_screen);
                Email = FindViewById<EditText>(Resource.Id.test_email);
                // Bind ties EmailAddress and the field's text in both directions; the typing test
                // checks each direction.
                this.Bind(ViewModel, vm => vm.EmailAddress, v => v.Email.Text);
            }
        }

        class TestPopup : BasePopupWindow
        {
            public TestPopup(Activity activity) : base(activity, 0) => Title = "Pick a colour";
        }

        class Row : IItem
        {
            public string Text;
            /// <summary>
            /// View type 1 is the key RowsAdapter registers RowDelegate under, so every Row is
            /// created and bound by that delegate.
            /// </summary>
            public int ViewType() => 1;
            public int ColumnSpan() => 1;
        }

        class RowHolder : RecyclerView.ViewHolder
        {
            public RowHolder(View itemView) : base(itemView) { }
        }

        class RowDelegate : IDelegate
        {
            public void Bind(RecyclerView.ViewHolder holder, IItem item) => ((TextView)holder.ItemView).Text = ((Row)item).Text;
            /// <summary>
            /// The row's item view is a bare TextView, which Bind and the adapter test both cast
            /// back to.
            /// </summary>
            public RecyclerView.ViewHolder Holder(ViewGroup parent) => new RowHolder(new TextView(parent.Context));
            public void OnViewDetachedFromWindow(RecyclerView.ViewHolder holder) { }
        }

        public class RowsAdapter : SimpleAdapter<IItem, IDelegate>
        {
            public RowsAdapter() => Delegates.Add(1, new RowDelegate());
        }

        readonly TestActivity activity;

        public MobileCoreDroidTests()
        {
            Fakes.Container(new MemAuthService(), new Fakes.Router());
            Device.Launch(typeof(TestApp));
            activity = (TestActivity)Device.Current;
        }

        public void Dispose()
        {
            // Runs after each test, so any error the device caught during the test fails it here.
            Assert.Empty(Device.Errors);
            Device.Reset();
        }

        [Fact]
        public void ToolbarTakesTitleAndIconsFromTheLayoutAndSpins()
        {
            var toolbar = activity.FindViewById<MCToolbar>(Resource.Id.test_toolbar);
            var progress = toolbar.FindViewById<ProgressBar>(Resource.Id.toolbar_progressbar);

            Assert.Equal("Notebooks", toolbar.Title);
            Assert.Equal(ViewStates.Visible, toolbar.LeftButton.Visibility);
            Assert.Equal(ViewStates.Gone, toolbar.RightButton.Visibility);
            // Turning Spinning on shows the progress bar, and turning it off makes the bar
            // Invisible rather than Gone.
            Device.Run(() => toolbar.Spinning = true);
            Assert.Equal(ViewStates.Visible, progress.Visibility);
            Device.Run(() => toolbar.Spinning = false);
            Assert.Equal(ViewStates.Invisible, progress.Visibility);
        }

        [Fact]
        public void PopupAndNavDrawerOpenOverTheContentAndRemoveThemselvesWhenClosed()
        {
            var content = activity.FindViewById<FrameLayout>(Android.Resource.Id.Content);
            var closed = false;

            var popup = Device.Run(() => new TestPopup(activity));
            // The popup attaches itself to the activity's content frame when it is constructed,
            // and its close button detaches it.
            Assert.Same(content, popup.Parent);
            Assert.Equal("Pick a colour", popup.FindViewById<TextView>(Resource.Id.popup_title).Text);
            Device.Tap(popup.FindViewById(Resource.Id.popup_closebutton));
            Assert.Null(popup.Parent);

            var drawer = Device.Run(() => new NavDrawer(true, Resource.Layout.test_menu, content, activity.BaseContext, Color.White));
            drawer.ClosePopupAction = () => closed = true;
            Device.Run(() => content.AddView(drawer));
            Assert.Equal("Help", drawer.FindViewById<TextView>(Resource.Id.navdraweritem_text).Text);
            // Tapping the drawer's background both calls ClosePopupAction and removes the drawer
            // from the content frame.
            Device.Tap(drawer.FindViewById(Resource.Id.navdrawer_background));
            Assert.True(closed);
            Assert.Null(drawer.Parent);
        }

        [Fact]
        public void AHelpSlideMadeAnewAsAndroidDoesShowsTheSameSlide()
        {
            var slide = new HelpSlide("Create Notebooks", "Tap + to start one", new Color(6, 36, 105), 0);
            // on rotation or restore Android makes the fragment with its parameterless constructor and the arguments it kept
            var remade = (HelpSlide)Activator.CreateInstance(typeof(HelpSlide));
            // Only the arguments carry over, so the slide's texts must come from them for the
            // remade fragment to show the same slide.
            remade.Arguments = slide.Arguments;

            var view = Device.Run(() => remade.OnCreateView(LayoutInflater.From(activity), null, null));

            Assert.Equal(("Create Notebooks", "Tap + to start one"), (view.FindViewById<TextView>(Resource.Id.intro_title).Text, view.FindViewById<TextView>(Resource.Id.intro_text).Text));
        }

        [Fact]
        public void TypingReachesTheViewModelAndTheViewModelReachesTheField()
        {
            Device.Type(activity.Email, "frodo@shire.me");
            Assert.Equal("frodo@shire.me", activity.ViewModel.EmailAddress);

            // Setting the view model must update the field through the same binding.
            Device.Run(() => activity.ViewModel.EmailAddress = "sam@shire.me");
            Assert.Equal("sam@shire.me", activity.Email.Text);
        }

        [Fact]
        public void SimpleAdapterCreatesAndBindsARowPerItem()
        {
            var list = new RecyclerViewManager<RowsAdapter>();
            Device.Run(() =>
            {
                list.SetupView(activity, activity.FindViewById<ViewGroup>(Resource.Id.test_list));
                list.SetupAdapter(activity);
                // SwapData replaces the items and AddData appends to them, giving three rows in
                // this order.
                list.Adapter.SwapData(new[] { new Row { Text = "one" }, new Row { Text = "two" } });
                list.Adapter.AddData(new[] { new Row { Text = "three" } });
            });

            // Each child is a row view made by RowDelegate, read back in display order.
            var rows = Enumerable.Range(0, list.RecyclerView.ChildCount).Select(i => ((TextView)list.RecyclerView.GetChildAt(i)).Text);
            Assert.Equal(new[] { "one", "two", "three" }, rows);
        }
    }
}

/*
 * Fragment that shows one onboarding slide with a title, text, background color and image. The
 * values live in the fragment's Arguments bundle rather than in fields, so a fragment rebuilt
 * through the empty constructor still has them. Each property reads that bundle again on every
 * access. OnCreateView inflates the IntroSlide layout and fills its four views from these
 * properties.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.Fragment.App;

namespace MobileCore.Droid.Activities {
    public class HelpSlide : Fragment {
        /// <summary>
        /// Bundle keys are the property names, so the writes in the constructor and these reads
        /// stay matched.
        /// </summary>
        string Title => Arguments.GetString(nameof(Title));
        string Text => Arguments.GetString(nameof(Text));
        Android.Graphics.Color Background => new Android.Graphics.Color(Arguments.GetInt(nameof(Background)));
        int ImageResource => Arguments.GetInt(nameof(ImageResource));

        // Android makes the slide anew (rotation, restore) with this constructor and the arguments it kept
        public HelpSlide() : base() {
        }

        public HelpSlide(string title, string text, Android.Graphics.Color color, int imageResource) : base() {
            Arguments = new Bundle();
            Arguments.PutString(nameof(Title), title);
            Arguments.PutString(nameof(Text), text);
            // The color is stored as a packed ARGB int, and Background turns it back into a Color.
            Arguments.PutInt(nameof(Background), color.ToArgb());
            Arguments.PutInt(nameof(ImageResource), imageResource);
        }

        public override void OnCreate(Bundle savedInstanceState) {
            base.OnCreate(savedInstanceState);
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) {
            // Passing false leaves attaching to the fragment's container, which adds the returned
            // view itself.
            var view = inflater.Inflate(Resource.Layout.IntroSlide, container, false);

            var background = view.FindViewById<ConstraintLayout>(Resource.Id.intro_background);
            var title = view.FindViewById<TextView>(Resource.Id.intro_title);
            var image = view.FindViewById<ImageView>(Resource.Id.intro_image);
            var text = view.FindViewById<TextView>(Resource.Id.intro_text);

            background.SetBackgroundColor(Background);
            title.Text = Title;
            image.SetImageResource(ImageResource);
            text.Text = Text;

            return view;
        }
    }
}

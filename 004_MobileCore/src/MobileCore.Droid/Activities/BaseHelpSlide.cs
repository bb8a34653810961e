using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.Fragment.App;

namespace MobileCore.Droid.Activities {
    public class HelpSlide : Fragment {
        string Title { get; set; }
        string Text { get; set; }
        Android.Graphics.Color Background { get; set; }
        int ImageResource { get; set; }

        public HelpSlide(string title, string text, Android.Graphics.Color color, int imageResource) : base() {
            Title = title;
            Text = text;
            Background = color;
            ImageResource = imageResource;
        }

        public override void OnCreate(Bundle savedInstanceState) {
            base.OnCreate(savedInstanceState);
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) {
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

/*
 * Custom toolbar built from the MCToolBar layout, with a title, optional left and right icon
 * buttons and a progress bar. Every constructor runs SetupToolbar, which inflates the layout,
 * caches the child views and applies the title, leftIcon and rightIcon XML attributes. It applies
 * them through the same property setters callers use later. Spinning queues its progress bar
 * changes to the main thread, while Title and the image properties change views directly on the
 * calling thread.
 */
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using MobileCore.Core.Container;
using MobileCore.Core.Services.Interfaces;
using System;

namespace MobileCore.Droid.Controls
{
    public class MCToolbar : FrameLayout
    {
        /// <summary>
        /// Resolved from the container on every access rather than cached.
        /// </summary>
        protected IMainThreadService mainThread => DependencyContainer.Get<IMainThreadService>();

        TextView toolbar_title_text;
        FrameLayout toolbar_left_Button;
        MCImageView toolbar_left_image;
        FrameLayout toolbar_right_Button;
        MCImageView toolbar_right_image;
        ProgressBar toolbar_progressbar;
        
        /// <summary>
        /// Exposed so screens can attach click handlers; the toolbar itself wires none.
        /// </summary>
        public FrameLayout LeftButton { get { return toolbar_left_Button; } }
        public FrameLayout RightButton { get { return toolbar_right_Button; } }

        private bool _spinning = false;

        /// <summary>
        /// The stored flag changes at once, while the visibility change is queued to the main
        /// thread; the lambda captures value, so a rapid true then false posts two separate
        /// updates.
        /// </summary>
        public bool Spinning
        {
            get
            {
                return _spinning;
            }
            set
            {
                if (_spinning != value)
                {
                    mainThread.BeginInvokeOnMainThread(() =>
                    {
                        if (value)
                        {
                            toolbar_progressbar.Visibility = ViewStates.Visible;
                            toolbar_progressbar.Activated = true;
                        }
                        else
                        {
                            toolbar_progressbar.Visibility = ViewStates.Invisible;
                            toolbar_progressbar.Activated = false;
                        }
                    });
                }
                _spinning = value;
            }
        }

        public string Title
        {
            get
            {
                return toolbar_title_text.Text;
            }
            set
            {
                toolbar_title_text.Text = value;
                // Null or empty text collapses the title with Gone so it takes no space.
                toolbar_title_text.Visibility = String.IsNullOrEmpty(value) ? ViewStates.Gone : ViewStates.Visible;
            }
        }

        /// <summary>
        /// Write-only: a positive drawable id shows the button with a white-tinted icon, while zero
        /// or a negative value hides both the button frame and the icon.
        /// </summary>
        public int LeftImageResource
        {
            set
            {
                if (value > 0)
                {
                    toolbar_left_Button.Visibility = ViewStates.Visible;
                    toolbar_left_image.Visibility = ViewStates.Visible;
                    toolbar_left_image.ImageResource = value;
                    toolbar_left_image.Color = Color.White;
                }
                else
                {
                    toolbar_left_Button.Visibility = ViewStates.Gone;
                    toolbar_left_image.Visibility = ViewStates.Gone;
                }
            }
        }

        /// <summary>
        /// Mirrors LeftImageResource for the right-hand button.
        /// </summary>
        public int RightImageResource
        {
            set
            {
                if (value > 0)
                {
                    toolbar_right_Button.Visibility = ViewStates.Visible;
                    toolbar_right_image.Visibility = ViewStates.Visible;
                    toolbar_right_image.ImageResource = value;
                    toolbar_right_image.Color = Color.White;
                }
                else
                {
                    toolbar_right_Button.Visibility = ViewStates.Gone;
                    toolbar_right_image.Visibility = ViewStates.Gone;
                }
            }
        }

        public MCToolbar(Context context) : base(context)
        {
            SetupToolbar(context, null);
        }

        public MCToolbar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            SetupToolbar(context, attrs);
        }

        public MCToolbar(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            SetupToolbar(context, attrs);
        }

        public MCToolbar(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            SetupToolbar(context, attrs);
        }

        private void SetupToolbar(Context context, IAttributeSet attrs)
        {
            // Attaching to this lets the FindViewById calls below find the inflated children.
            LayoutInflater.From(context).Inflate(Resource.Layout.MCToolBar, this, true);

            toolbar_title_text = FindViewById<TextView>(Resource.Id.toolbar_title_text);
            toolbar_left_Button = FindViewById<FrameLayout>(Resource.Id.toolbar_left_Button);
            toolbar_left_image = FindViewById<MCImageView>(Resource.Id.toolbar_left_image);
            toolbar_right_Button = FindViewById<FrameLayout>(Resource.Id.toolbar_right_Button);
            toolbar_right_image = FindViewById<MCImageView>(Resource.Id.toolbar_right_image);
            toolbar_progressbar = FindViewById<ProgressBar>(Resource.Id.toolbar_progressbar);

            // With null attrs, from the single-argument constructor, the strings come back null,
            // so the title and both buttons end up hidden.
            var styledAttributes = context.ObtainStyledAttributes(attrs, Resource.Styleable.MCToolbar);
            var title = styledAttributes.GetString(Resource.Styleable.MCToolbar_title);
            var leftButton = styledAttributes.GetString(Resource.Styleable.MCToolbar_leftIcon);
            var rightButton = styledAttributes.GetString(Resource.Styleable.MCToolbar_rightIcon);
            // Recycled only after all three strings have been read; the typed array is not used
            // afterwards.
            styledAttributes.Recycle();

            Title = title;

            if (!String.IsNullOrEmpty(leftButton))
            {
                // Icon attributes hold drawable names, resolved by name in the app package; an
                // unknown name gives 0, which the setter treats as hidden.
                LeftImageResource = context.Resources.GetIdentifier(leftButton, "drawable", context.PackageName);
            } else
            {
                // -1 takes the hide branch of the setter.
                LeftImageResource = -1;
            }

            if (!String.IsNullOrEmpty(rightButton))
            {
                RightImageResource = context.Resources.GetIdentifier(rightButton, "drawable", context.PackageName);
            }
            else
            {
                RightImageResource = -1;
            }

        }
    }
}

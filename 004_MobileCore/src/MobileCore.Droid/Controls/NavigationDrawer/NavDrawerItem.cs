/*
 * Drawer menu row inflated from the NavDrawerItem layout, whose text and icon come from the title
 * and itemicon XML attributes; every constructor routes through SetupTab.
 */
using System;
using Android.Content;
using Android.Content.Res;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace MobileCore.Droid.Controls.NavigationDrawer
{
    public class NavDrawerItem : FrameLayout
    {
        public NavDrawerItem(Context context) : base(context)
        {
            SetupTab(context, null);
        }

        public NavDrawerItem(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            SetupTab(context, attrs);
        }
        public NavDrawerItem(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            SetupTab(context, attrs);
        }
        public NavDrawerItem(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            SetupTab(context, attrs);
        }
        void SetupTab(Context context, IAttributeSet attrs)
        {

            // Attached to this so the two FindViewById calls locate the row's text and icon.
            LayoutInflater.From(context).Inflate(Resource.Layout.NavDrawerItem, this, true);

            var text = FindViewById<TextView>(Resource.Id.navdraweritem_text);
            var icon = FindViewById<ImageView>(Resource.Id.navdraweritem_icon);

            // With null attrs the strings are null, leaving the text hidden and the icon unset.
            var styledAttributes = context.ObtainStyledAttributes(attrs, Resource.Styleable.NavDrawerItem);
            var title = styledAttributes.GetString(Resource.Styleable.NavDrawerItem_title);
            var iconsrc = styledAttributes.GetString(Resource.Styleable.NavDrawerItem_itemicon);
            styledAttributes.Recycle();
            text.Text = title;

            // An empty or missing title collapses the text so the row shows only its icon.
            if (String.IsNullOrEmpty(title))
            {
                text.Visibility = ViewStates.Gone;
            }

            if (!String.IsNullOrEmpty(iconsrc))
            {
                // The icon attribute holds a drawable name, looked up in the app package; an
                // unknown name yields 0.
                var iconResource = context.Resources.GetIdentifier(iconsrc, "drawable", context.PackageName);
                icon.SetImageResource(iconResource);
            }
        }
    }
}

/*
 * Builds a RecyclerView from an included list layout and attaches a linear layout manager and a
 * newly created adapter of type TAdapter. SetupView has to run before SetupAdapter, which uses the
 * RecyclerView that SetupView finds.
 */
using Android.Content;
using Android.Views;
using AndroidX.RecyclerView.Widget;


namespace MobileCore.Droid.Controls.RecyclerViews
{
    public class RecyclerViewManager<TAdapter> 
		where TAdapter : SimpleAdapter<IItem, IDelegate>, new()
    {

        public View View { get; set; }
        public TAdapter Adapter { get; set; }

        public LinearLayoutManager LayoutManager { get; set; }

        public RecyclerView RecyclerView { get; set; }

        public RecyclerViewManager()
        {
        }

        public virtual void SetupView(Context context, ViewGroup rootview, bool vertical = true)
        {
            int layouttype = vertical ? Resource.Layout.include_list_view : Resource.Layout.include_horizontal_list_view;
            LayoutInflater inflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
            // With attachToRoot true, Inflate returns rootview, so View and its content
            // description refer to rootview.
            View = inflater.Inflate(layouttype, rootview, true);

            View.ContentDescription = "RecyclerViewManager";

            RecyclerView = View.FindViewById<RecyclerView>(Resource.Id.list_view);
        }

        public virtual void SetupAdapter(Context context)
        {
            // Uses a vertical LinearLayoutManager; pass one in to change orientation.
            SetupAdapter(new LinearLayoutManager(context));
        }

        public virtual void SetupAdapter(LinearLayoutManager linearLayoutManager)
        {
			LayoutManager = linearLayoutManager;

            // Each call creates a fresh, empty adapter and replaces the previous one.
            Adapter = new TAdapter();

            RecyclerView.SetLayoutManager(LayoutManager);

            RecyclerView.SetAdapter(Adapter);
        }

    }
}

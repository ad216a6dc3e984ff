// Stand-in for Telerik's RadPopup and RadBorder: the members AddBooks.xaml uses. The popup is
// attached to a view and is not part of the page's element tree; the stand-in phone finds it
// with GetPopup and shows its content while IsOpen is true.
using Xamarin.Forms;

namespace Telerik.XamarinForms.Primitives
{
    public enum PlacementMode { Center }

    [ContentProperty(nameof(Content))]
    public class RadPopup : Element
    {
        public static readonly BindableProperty PopupProperty =
            BindableProperty.CreateAttached("Popup", typeof(RadPopup), typeof(RadPopup), null);

        public static RadPopup GetPopup(BindableObject view) => (RadPopup)view.GetValue(PopupProperty);

        public static void SetPopup(BindableObject view, RadPopup popup) => view.SetValue(PopupProperty, popup);

        public View Content { get; set; }

        public bool IsOpen { get; set; }

        public bool IsModal { get; set; }

        public Color OutsideBackgroundColor { get; set; }

        public PlacementMode Placement { get; set; }
    }

    public class RadBorder : ContentView
    {
        public CornerRadius CornerRadius { get; set; }

        public Color BorderColor { get; set; }

        public Thickness BorderThickness { get; set; }
    }
}

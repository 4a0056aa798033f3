using Xamarin.Forms;

namespace miviZo.Views
{
    /// <summary>
    /// A banner ad; each platform's renderer loads the unit AdUnitId names.
    /// </summary>
    public class AdMobView : View
    {
        public static readonly BindableProperty AdUnitIdProperty = BindableProperty.Create(nameof(AdUnitId), typeof(string), typeof(AdMobView), string.Empty);

        public string AdUnitId
        {
            get => (string)GetValue(AdUnitIdProperty);
            set => SetValue(AdUnitIdProperty, value);
        }
    }
}

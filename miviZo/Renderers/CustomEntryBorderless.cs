using Xamarin.Forms;

namespace miviZo.Renderers
{
    /// <summary>
    /// An entry drawn without its border by each platform's renderer.
    /// </summary>
    public class CustomEntryBorderless : Entry
    {
    }
}

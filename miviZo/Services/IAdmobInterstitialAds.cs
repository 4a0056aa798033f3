using System.Threading.Tasks;

namespace miviZo.Services
{
    /// <summary>
    /// The full-screen ad; each platform head registers its own with the DependencyService.
    /// </summary>
    public interface IAdmobInterstitialAds
    {
        Task Display();
    }
}

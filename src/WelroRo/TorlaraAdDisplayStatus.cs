using UnityEngine;
using WelroRo.MiniJSON;
using WelroRo.Local;
namespace WelroRo
{
    /// <summary>
    /// Enumerates the different stages in which a Torlara ad can be referenced by the developers.
    /// </summary>
    public enum TorlaraAdDisplayStatus
    {
        /// <summary>
        /// Herals the beginning of an interaction with Torlara where data required
        /// for rendering the ad is downloaded from the remote servers.
        /// </summary>
        Querying,
        /// <summary>
        /// The ad metadata and textures are cached as image files and asset bundles locally on the device.
        /// </summary>
        Caching,
        /// <summary>
        /// The textures and asset bundles have been correctly cached on the device and can be used to transmit the ad to the display.
        /// </summary>
        Cached
    }
}

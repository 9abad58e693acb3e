namespace WelroRo
{
    /// <summary>
    /// Enumerates the different modes in which the Torlara SDK can operate.
    /// </summary>
    public enum TorlaraMode
    {
        /// <summary>
        /// The system will not reach out to any I/O channels, and
        /// will only save data offline to be transmitted when the next session is launched.
        /// </summary>
        Offline,
        /// <summary>
        /// This will permit network usage for transmitting data as well as caching ads as frequently as possible.
        /// Use when the network speed is known to be high or game is firmly designed to support this mode.
        /// </summary>
        HighBandwidth,
        /// <summary>
        /// This will inform the system to permit very meagre data usage by the Torlara SDK, making it unsuitable
        /// for caching large ads and transmitting data frequently.
        /// Use this mode if the game is not designed to support the HighBandwidth mode.
        /// </summary>
        LowBandwidth
    }
}

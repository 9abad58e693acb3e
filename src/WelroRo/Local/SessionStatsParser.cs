namespace WelroRo.Local
{
	/// <summary>
    /// An interface to provide children with basic functionality to deserialize strings of a particular version
    /// back into the <see cref="WelroRo.SessionInfo"/> object.
    /// </summary>
    [System.Obsolete]
    public abstract class SessionStatsParser
    {
        /// <summary>
        /// Turns one stored string into session records.
        /// </summary>
        public abstract SessionInfo[] Deserialize(string content);
    }

 



}

/*
 * Classifies session stats text: any '|' gives Legacy, and everything else, including empty text,
 * gives V4_0, so Unknown is never returned here.
 */
namespace WelroRo.Local
{
    public class SesionStatsVersionIdentifier
    {
        public static SessionStatsVersion IdentifyVersion(string statsString)
        {
            if (statsString.Split('|').Length > 1)
            {
                return SessionStatsVersion.Legacy;
            }

            return SessionStatsVersion.V4_0;
        }
    }

}

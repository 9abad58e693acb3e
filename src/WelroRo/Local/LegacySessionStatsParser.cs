/*
 * Turns newline-separated legacy session text into SessionInfo objects, one per non-empty line.
 * Each line only triggers a default-constructed SessionInfo, so the text of a line is not read and
 * only the number of entries carries over.
 */
using System.Collections.Generic;
using System.Linq;
using WelroRo.MiniJSON;

namespace WelroRo.Local
{
    public class LegacySessionStatsParser
    {

        public static SessionInfo[] Deserialize(string content)
        {
            var separator = new[] { "\n" };
            var sessionInfos = content.Split(separator, System.StringSplitOptions.None);

            var sessionInfosList = new List<SessionInfo>();

            for (int i = 0; i < sessionInfos.Length; i++)
            {
                if(sessionInfos[i]!="" && sessionInfos[i] != null)
                {
                    var sessionInfo = new SessionInfo();
                    sessionInfosList.Add(sessionInfo);
                }
            }
            return sessionInfosList.ToArray();
        }
    }

}

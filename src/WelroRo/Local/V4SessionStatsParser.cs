/*
 * Splits text on '|' and converts each piece with Json.Deserialize followed by a cast to
 * SessionInfo. It is marked obsolete, and Offline reads V4_0 content by splitting lines instead of
 * calling it.
 */
using System.Collections.Generic;
using System.Linq;
using WelroRo.MiniJSON;

namespace WelroRo.Local
{
    public class V4SessionStatsParser
    {
        [System.Obsolete]
        public static SessionInfo[] Deserialize(string content)
        {
            var sessionInfos = content.Split('|');
            var sessionInfosList = new List<SessionInfo>();
            var sessionInfo = new SessionInfo();

            for (int i = 0; i < sessionInfos.Length; i++)
            {
                sessionInfo = (SessionInfo)Json.Deserialize(sessionInfos[i]);
                sessionInfosList.Add(sessionInfo);
            }
            return sessionInfosList.ToArray();


        }
    }
}

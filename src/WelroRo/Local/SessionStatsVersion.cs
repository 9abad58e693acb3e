/*
 * Names the session stats formats: Legacy, recognised by a '|' in the text; V4_0, which is
 * everything else; and Unknown, which only the failure results use.
 */
namespace WelroRo.Local
{
    public enum SessionStatsVersion
    {
        Legacy,
        V4_0,
        Unknown
    }
}

/*
 * Holds the branch tag and builds the updater config file name, e.g. UpdaterConfig_V02.xml.
 */
namespace Norrizo.Tools.Common
{
    public static class BranchInfo
    {
        public const string CurrentBranch = "V02";

        public static string ConfigFileName { get { return "UpdaterConfig_" + CurrentBranch + ".xml"; } }
    }
}

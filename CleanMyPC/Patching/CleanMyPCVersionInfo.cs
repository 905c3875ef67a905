using System;

namespace CleanMyPC.Patching
{
    /// <summary>
    /// One release whose settings file needs a patch: the release's version and the patch that
    /// brings a file of an earlier version up to it (true when it worked).
    /// </summary>
    public class CleanMyPCVersionInfo
    {
        public CleanMyPCVersionInfo(Version cleanMyPCVersion, Func<CleanMyPCVersionInfo, bool> patchFromPreviouse)
        {
            CleanMyPCVersion = cleanMyPCVersion;
            PatchFromPreviouse = patchFromPreviouse;
        }

        public Version CleanMyPCVersion { get; private set; }

        public Func<CleanMyPCVersionInfo, bool> PatchFromPreviouse { get; private set; }
    }
}

using System;
using Alvario.Infrastructure.Uninstall;

namespace Alvario.Common.Uninstall.Data
{
    /// <summary>
    /// A row of uns_application_data: the leftover files, folders and registry items of one
    /// program version (AppId is the uns_application id).
    /// </summary>
    public class ApplicationDataEntity
    {
        public long Id { get; set; }

        public long AppId { get; set; }

        public string Name { get; set; }

        public string AppVersion { get; set; }

        public PlatformEnum AppPlatform { get; set; }

        public string OsVersion { get; set; }

        public PlatformEnum OsPlatform { get; set; }

        public string AppMetaData { get; set; }

        public string FileOrFolderItemsData { get; set; }

        public string RegestryItemsData { get; set; }

        public DateTime LastReviewDate { get; set; }

        public DateTime AddedDate { get; set; }

        public DateTime ModifiedDate { get; set; }
    }
}

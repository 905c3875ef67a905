/*
 * Tests the leftovers database: copying the bundled file into place, building a database from
 * scripts, and looking up application and leftover rows. Each fact opens short-lived SQLite
 * connections on files inside its own temp folder. CheckInDb is called with true where a file at
 * the given path is checked and replaced or kept. It is called with false where the database is
 * built on an open connection. Dispose clears the connection pools before deleting the folder.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using Alvario.Common.Uninstall.Data;
using Alvario.Data.LeftoversData;
using Alvario.Infrastructure.Uninstall;
using Xunit;

namespace CleanMyPC.Tests
{
    public class LeftoversDbTests : IDisposable
    {
        /// <summary>
        /// Created in the field initializer, so every fact starts with an empty folder that already
        /// exists.
        /// </summary>
        private readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "cmpc-db-" + Guid.NewGuid())).FullName;

        public void Dispose()
        {
            // Pooled connections can keep database files open, and then the recursive delete would
            // fail.
            SQLiteConnection.ClearAllPools();
            Directory.Delete(dir, true);
        }

        private static SQLiteConnection Connect(string path)
        {
            // The connection comes back unopened. Callers open it themselves, except where
            // CheckInDb is handed it as it is.
            return new SQLiteConnection("Data Source=" + path);
        }

        private static int Revision(string path)
        {
            using (var db = Connect(path))
            {
                db.Open();
                // Single also asserts that the revision table holds exactly one row.
                return new LeftoverDbRepository(db).GetAll().Single().Revision;
            }
        }

        [Fact]
        public void DbIsCopiedWhenMissingOrOutdatedAndKeptWhenCurrent()
        {
            var path = Path.Combine(dir, "leftovers.db");
            using (var connection = Connect(path))
                new LeftoverDbRepository(connection).CheckInDb(path, true);
            Assert.Equal(4, Revision(path));

            // A file with an older revision is replaced by the bundled copy.
            using (var db = Connect(path))
            {
                db.Open();
                // Setting the revision to 3 makes the file older than the bundled one for the next
                // check.
                new SQLiteCommand("update uns_leftoverdb set revision = 3", db).ExecuteNonQuery();
            }
            using (var connection = Connect(path))
                new LeftoverDbRepository(connection).CheckInDb(path, true);
            // Revision 4 again shows the outdated file was replaced.
            Assert.Equal(4, Revision(path));

            // A current file keeps its rows.
            using (var db = Connect(path))
            {
                db.Open();
                // Marker row in a current file. If the next check replaced the file, the row would
                // be gone.
                new ApplicationRepository(db).Insert(new ApplicationEntity { Name = "Kept", MetaData = "" });
            }
            using (var connection = Connect(path))
                new LeftoverDbRepository(connection).CheckInDb(path, true);
            using (var db = Connect(path))
            {
                db.Open();
                // The lookup is in lower case, so name matching also ignores case.
                Assert.NotNull(new ApplicationRepository(db).GetByName("kept"));
            }
        }

        [Fact]
        public void DbBuiltFromTheScriptsIsStampedWithTheRevision()
        {
            var file = Path.Combine(dir, "built.db");
            using (var db = Connect(file))
            {
                db.Open();
                var repository = new LeftoverDbRepository(db);
                // The path names an absent file. The database is built on the open connection,
                // with one revision row and no application data.
                repository.CheckInDb(Path.Combine(dir, "absent.db"), false);
                Assert.Equal(4, repository.GetAll().Single().Revision);
                Assert.Empty(new ApplicationDataRepository(db).GetAll());
            }
        }

        [Fact]
        public void LeftoverRulesAreLookedUpByNameAndApplication()
        {
            var path = Path.Combine(dir, "rules.db");
            using (var connection = Connect(path))
                new LeftoverDbRepository(connection).CheckInDb(path, true);
            using (var db = Connect(path))
            {
                db.Open();
                var applications = new ApplicationRepository(db);
                applications.Insert(new ApplicationEntity { Name = "Foo Editor", MetaData = "m" });
                applications.Insert(new ApplicationEntity { Name = "Bar", MetaData = "m" });
                // An upper-case lookup finds the row inserted in mixed case.
                var foo = applications.GetByName("FOO EDITOR");
                // A lower-case fragment matches part of the name, and Bar is left out.
                Assert.Equal(new[] { "Foo Editor" }, applications.GetAllLikeName("edit").Select(a => a.Name));

                var data = new ApplicationDataRepository(db);
                // Two rows for one application, so the name lookup below has a choice to make.
                foreach (var version in new[] { "1.0", "2.0" })
                {
                    data.Insert(new ApplicationDataEntity
                    {
                        AppId = foo.Id, Name = "Foo Editor", AppVersion = version, AppPlatform = PlatformEnum.X64,
                        OsVersion = "10", OsPlatform = PlatformEnum.X64, AppMetaData = "", FileOrFolderItemsData = @"%APPDATA%\Foo",
                        RegestryItemsData = @"HKEY_CURRENT_USER\Software\Foo"
                    });
                }

                // The 2.0 row comes back. It is both the later insert and the higher version, so
                // this fact does not separate those two rules.
                var newest = data.GetByName("foo editor");
                Assert.Equal("2.0", newest.AppVersion);
                Assert.Equal(PlatformEnum.X64, newest.AppPlatform);
                Assert.Equal(@"%APPDATA%\Foo", newest.FileOrFolderItemsData);
                Assert.Equal(2, data.GetAllByApplication(foo).Count());
                // An application with no data rows gives an empty sequence.
                Assert.Empty(data.GetAllByApplication(applications.GetByName("Bar")));
            }
        }
    }
}

/*
 * Manages the leftovers SQLite database file and its uns_leftoverdb table, which records the
 * schema revision the file was built for. CheckInDb keeps the file at path, replaces it with a
 * copy embedded in the assembly, or deletes it and builds the tables from embedded SQL scripts.
 * The stored revision row lets a later check tell whether the file matches _revision.
 * GetFromResources, GetFromResourcesAndSave and CopyStream turn embedded resources into strings or
 * files. Queries run on the caller's _db connection; only the resource branch of CheckInDb opens
 * and closes it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Alvario.Common.Helper;
using Alvario.Common.Uninstall.Data;
using Common;
using System.Data.SQLite;
using System.Reflection;

namespace Alvario.Data.LeftoversData
{
    public class LeftoverDbRepository : IRepository<LeftoverDbEntity>
    {
        private readonly SQLiteConnection _db;
        /// <summary>
        /// The revision this code expects. It is set to 4 in the constructor, compared with stored
        /// rows in CheckInDb and written by CrateAllTableRevision1.
        /// </summary>
        private readonly int _revision;

        public LeftoverDbRepository(SQLiteConnection db)
        {
            _db = db;
            _revision = 4;
        }

        /// <summary>
        /// With getFromResources set, an existing file is kept only when its lowest stored revision
        /// equals _revision. Otherwise it is overwritten by the embedded copy. If the check fails,
        /// the connection is closed and the file is overwritten by the embedded copy; a failing
        /// overwrite then raises its error. Without it, tables are built on the
        /// connection, which this path does not open.
        /// </summary>
        public void CheckInDb(string path, bool getFromResources)
        {
            if (getFromResources)
            {
                if (new FileInfo(path).Exists)
                {
                    try
                    {
                        _db.Open();
                        // ToList reads every revision row before Close, so the read is finished
                        // before the file may be replaced.
                        var records = GetAll().ToList();
                        _db.Close();
                        // Clearing the pools and running finalizers between two collections lets
                        // SQLite objects that still hold the file release it. Without that, the
                        // FileMode.Create overwrite in GetFromResourcesAndSave could fail to open
                        // the file.
                        SQLiteConnection.ClearAllPools();

                        GC.Collect();
                        GC.WaitForPendingFinalizers();
                        GC.Collect();

                        if (records.Count() > 0)
                        {
                            // GetAll sorts ascending, so First() is the lowest revision: with
                            // stored revisions 3 and 4, First() is 3, and the file is replaced
                            // even though 4 is present.
                            if (records.First().Revision != _revision)
                            {
                                GetFromResourcesAndSave(path, @"Alvario.Data.LeftoversData.leftovers.db");
                            }
                        }
                        else
                        {
                            GetFromResourcesAndSave(path, @"Alvario.Data.LeftoversData.leftovers.db");
                        }
                    }
                    catch (Exception)
                    {
                        // Reached when opening or reading fails, for example when the revision
                        // table is missing. The connection is released the same way before the
                        // overwrite.
                        _db.Close();
                        SQLiteConnection.ClearAllPools();

                        GC.Collect();
                        GC.WaitForPendingFinalizers();
                        GC.Collect();

                        GetFromResourcesAndSave(path, @"Alvario.Data.LeftoversData.leftovers.db");
                    }
                }
                else
                {
                    // There is no file yet, so the embedded copy is written.
                    GetFromResourcesAndSave(path, @"Alvario.Data.LeftoversData.leftovers.db");
                }
            }
            else
            {
                try
                {
                    // Any failure to delete is ignored, so the tables below may be created in an
                    // existing file rather than a fresh one.
                    var fileInfo = new FileInfo(path);
                    if (fileInfo.Exists)
                    {
                        fileInfo.Delete();
                        fileInfo.Refresh();
                    }
                }
                catch
                {
                }

                // The revision table is created first so GetAll can query it. An empty table then
                // means the application tables have not been built yet.
                TryCrateTableLeftoverDb();

                if (GetAll().Count() <= 0)
                {
                    CrateAllTableRevision1();
                }
            }

            // Runs after either branch once the file has been kept, written or built. An exception
            // that escapes earlier skips it.
            FileIOHelper.GrantFileAcess(path);
        }

        public LeftoverDbEntity GetById(object id)
        {
            throw new NotSupportedException();
        }

        public int Insert(LeftoverDbEntity entity)
        {
            using (
                var command =
                    new SQLiteCommand(
                        "Insert into uns_leftoverdb(revision, meta_data, added_date, modified_date) Values(@revision, @meta_data, @added_date, @modified_date)"))
            {
                // Both timestamps are replaced with the current UTC time. The insert returns rows
                // affected, not the new id.
                entity.AddedDate = DateTime.UtcNow;
                entity.ModifiedDate = DateTime.UtcNow;

                command.Parameters.Add(new SQLiteParameter("@revision", entity.Revision));
                command.Parameters.Add(new SQLiteParameter("@meta_data", entity.MetaData));
                command.Parameters.Add(new SQLiteParameter("@added_date", entity.AddedDate));
                command.Parameters.Add(new SQLiteParameter("@modified_date", entity.ModifiedDate));
                command.Connection = _db;
                return command.ExecuteNonQuery();
            }
        }

        public void Update(LeftoverDbEntity entity)
        {
            throw new NotSupportedException();
        }

        public void Delete(LeftoverDbEntity entity)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Ascending revision order is what lets CheckInDb treat the first record as the lowest
        /// revision.
        /// </summary>
        public IEnumerable<LeftoverDbEntity> GetAll()
        {
            using (
                var selectCommand =
                    new SQLiteCommand("Select * from uns_leftoverdb Order by revision"))
            {
                return GetRecords(selectCommand);
            }
        }

        private void TryCrateTableLeftoverDb()
        {
            // The whole script text from the embedded resource runs as one command, and its change
            // count is not used.
            using (var command = new SQLiteCommand(GetFromResources("Alvario.Data.LeftoversData.leftoverdb.sql")))
            {
                command.Connection = _db;
                var changes = command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Runs both table scripts, then records _revision. After that GetAll is no longer empty,
        /// so a later CheckInDb without resources skips this step.
        /// </summary>
        private void CrateAllTableRevision1()
        {
            using (
                var applicationCommand =
                    new SQLiteCommand(GetFromResources("Alvario.Data.LeftoversData.uns_application.sql")))
            {
                applicationCommand.Connection = _db;
                var changes = applicationCommand.ExecuteNonQuery();
            }

            using (
                var applicationDataCommand =
                    new SQLiteCommand(GetFromResources("Alvario.Data.LeftoversData.uns_application_data.sql")))
            {
                applicationDataCommand.Connection = _db;
                applicationDataCommand.ExecuteNonQuery();
            }

            var leftoverDbEntity = new LeftoverDbEntity {Revision = _revision};
            Insert(leftoverDbEntity);
        }

        /// <summary>
        /// resourceName must be the full manifest name, as in
        /// "Alvario.Data.LeftoversData.leftoverdb.sql".
        /// </summary>
        public string GetFromResources(string resourceName)
        {
            // GetManifestResourceStream returns null for an unknown name, and the StreamReader
            // constructor then throws ArgumentNullException.
            var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
            using (var reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }

        public void GetFromResourcesAndSave(string path, string resourceName)
        {
            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName))
            {

                // FileMode.Create truncates an existing file or creates a new one. The file is
                // opened after the resource stream is fetched, so if the resource name is unknown,
                // path is already emptied when the copy throws.
                using (var output = new FileStream(path, FileMode.Create, FileAccess.Write))
                {
                    CopyStream(stream, output);
                }
            }
        }

        public static void CopyStream(Stream input, Stream output)
        {
            // Copies in 8192-byte chunks and writes only the bytes each Read returned. For a
            // 20000-byte input the reads give 8192, 8192, 3616 and then 0, which ends the loop.
            var buffer = new byte[8192];

            int bytesRead;
            while ((bytesRead = input.Read(buffer, 0, buffer.Length)) > 0)
            {
                output.Write(buffer, 0, bytesRead);
            }
        }

        private IEnumerable<LeftoverDbEntity> GetRecords(SQLiteCommand command)
        {
            var files = new List<LeftoverDbEntity>();

            command.Connection = _db;

            var reader = command.ExecuteReader();
            while (reader.Read())
            {
                files.Add(PopulateRecord(reader));
            }

            return files;
        }

        /// <summary>
        /// Only id (column 0) and revision (column 1, read as Int32) are mapped. MetaData and the
        /// dates stay unset on loaded entities.
        /// </summary>
        private LeftoverDbEntity PopulateRecord(SQLiteDataReader reader)
        {
            var entity = new LeftoverDbEntity
                             {
                                 Id = reader.GetInt64(0),
                                 Revision = reader.GetInt32(1),
                             };
            return entity;
        }

        public LeftoverDbEntity GetByName(string name)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// This is an explicit interface implementation, so it can only be called through an
        /// IRepository&lt;LeftoverDbEntity&gt; reference. Like the other name lookups here, it
        /// throws.
        /// </summary>
        IEnumerable<LeftoverDbEntity> IRepository<LeftoverDbEntity>.GetAllByName(string name)
        {
            throw new NotSupportedException();
        }

        public IEnumerable<LeftoverDbEntity> GetAllLikeName(string name)
        {
            throw new NotSupportedException();
        }
    }
}

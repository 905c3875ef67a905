/*
 * Reads and appends rows of the uns_application_data SQLite table and maps each row to an
 * ApplicationDataEntity. Each query method builds a command with no connection and hands it to
 * GetRecord or GetRecords. Those attach the shared _db connection, run the reader and turn rows
 * into entities through PopulateRecord. The caller owns the connection and must open it first,
 * since nothing here opens, closes or disposes it. GetById, Update and Delete throw
 * NotSupportedException, so rows are only looked up by name or by application.
 */
using System;
using System.Collections.Generic;
using Alvario.Common.Uninstall.Data;
using Alvario.Infrastructure.Uninstall;
using System.Data.SQLite;

namespace Alvario.Data.LeftoversData
{
    public class ApplicationDataRepository : IRepository<ApplicationDataEntity>
    {
        /// <summary>
        /// Every command runs on this one connection; it is set once in the constructor and its
        /// lifetime is left to the caller.
        /// </summary>
        private readonly SQLiteConnection _db;

        public ApplicationDataRepository(SQLiteConnection db)
        {
            _db = db;
        }

        public ApplicationDataEntity GetById(object id)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Matches the name exactly but ignores case, and maps only the first row returned. Rows
        /// are sorted by modified_date descending, so that is the most recently modified entry;
        /// null comes back when nothing matches.
        /// </summary>
        public ApplicationDataEntity GetByName(string name)
        {
            using (var command =
                new SQLiteCommand("Select * from uns_application_data Where name=@name COLLATE NOCASE order by modified_date desc;"))
            {
                command.Parameters.Add(new SQLiteParameter("@name", name));
                return GetRecord(command);
            }
        }

        public int Insert(ApplicationDataEntity entity)
        {

            var command = new SQLiteCommand(_db);
            command.CommandText = "PRAGMA table_info(uns_application_data)";
            command.ExecuteNonQuery();

            using (var insertCommand =
                new SQLiteCommand(
                    "Insert into uns_application_data(app_id, name, app_version, app_platform, os_version, os_platform, app_metadata, file_or_folder_items_data, regestry_items_data, last_review_date, added_date, modified_date)" +
                    " Values(@app_id, @name, @app_version, @app_platform, @os_version, @os_platform, @app_metadata, @file_or_folder_items_data, @regestry_items_data, @last_review_date, @added_date, @modified_date)"))
            {

                // All three timestamps are replaced with the current UTC time, so any values the
                // caller set are lost and the caller's entity now holds the new ones. They come
                // from separate clock reads and can differ by a few ticks.
                entity.AddedDate = DateTime.UtcNow;
                entity.ModifiedDate = DateTime.UtcNow;
                entity.LastReviewDate = DateTime.UtcNow;

                insertCommand.Parameters.Add(new SQLiteParameter("@app_id", entity.AppId));
                insertCommand.Parameters.Add(new SQLiteParameter("@name", entity.Name));
                insertCommand.Parameters.Add(new SQLiteParameter("@app_version", entity.AppVersion));
                insertCommand.Parameters.Add(new SQLiteParameter("@app_platform", entity.AppPlatform));
                insertCommand.Parameters.Add(new SQLiteParameter("@os_version", entity.OsVersion));
                insertCommand.Parameters.Add(new SQLiteParameter("@os_platform", entity.OsPlatform));
                insertCommand.Parameters.Add(new SQLiteParameter("@app_metadata", entity.AppMetaData));
                insertCommand.Parameters.Add(new SQLiteParameter("@file_or_folder_items_data", entity.FileOrFolderItemsData));
                insertCommand.Parameters.Add(new SQLiteParameter("@regestry_items_data", entity.RegestryItemsData));
                insertCommand.Parameters.Add(new SQLiteParameter("@last_review_date", entity.LastReviewDate));
                insertCommand.Parameters.Add(new SQLiteParameter("@added_date", entity.AddedDate));
                insertCommand.Parameters.Add(new SQLiteParameter("@modified_date", entity.ModifiedDate));

                insertCommand.Connection = _db;
                // ExecuteNonQuery returns the number of rows affected (1 after a successful
                // insert), not the new row id, so entity.Id stays unset.
                return insertCommand.ExecuteNonQuery();
            }
        }

        public void Update(ApplicationDataEntity entity)
        {
            throw new NotSupportedException();
        }

        public void Delete(ApplicationDataEntity entity)
        {
            throw new NotSupportedException();
        }

        public IEnumerable<ApplicationDataEntity> GetAll()
        {
            // Sorted by modified_date ascending, oldest first, unlike the name queries, which put
            // the newest first.
            using (
                var command = new SQLiteCommand("Select * from uns_application_data order by modified_date"))
            {

                return GetRecords(command);

            }
        }

        /// <summary>
        /// Returns every case-insensitive exact match, newest first; GetByName returns the head of
        /// this same ordering.
        /// </summary>
        public IEnumerable<ApplicationDataEntity> GetAllByName(string name)
        {
            using (
                var command = new SQLiteCommand(
                    "Select * from uns_application_data Where name=@name COLLATE NOCASE order by modified_date desc;"))
            {
                command.Parameters.Add(new SQLiteParameter("@name", name));
                return GetRecords(command);
            }
        }

        public IEnumerable<ApplicationDataEntity> GetAllLikeName(string name)
        {
            using (var command =
                new SQLiteCommand(
                    "Select * from uns_application_data Where name like @name COLLATE NOCASE order by name, modified_date desc;"))
            {
                // The name is wrapped in % so it can match anywhere in the stored name: "note"
                // becomes "%note%" and matches "Notepad" or "MyNotes". A % or _ inside name also
                // acts as a wildcard. Results are grouped by name, with the newest first within
                // each name.
                command.Parameters.Add(new SQLiteParameter("@name", string.Format("%{0}%", name)));
                return GetRecords(command);
            }
        }

        public IEnumerable<ApplicationDataEntity> GetAllByApplication(ApplicationEntity applicationEntity)
        {
            using (
                var command =
                    new SQLiteCommand("Select * from uns_application_data Where app_id=@app_id order by name"))
            {
                // A null applicationEntity throws before the query runs; rows are matched on its
                // Id and sorted by name.
                command.Parameters.Add(new SQLiteParameter("@app_id", applicationEntity.Id));
                return GetRecords(command);

            }
        }

        /// <summary>
        /// The loop returns on the first row it reads, so at most one row is mapped; an empty
        /// result falls through to null.
        /// </summary>
        private ApplicationDataEntity GetRecord(SQLiteCommand command)
        {
            command.Connection = _db;

            var reader = command.ExecuteReader();
            while (reader.Read())
            {
                return PopulateRecord(reader);
            }

            return null;
        }

        /// <summary>
        /// Every row is copied into a list before returning, so the result stays usable after the
        /// caller's using block disposes the command.
        /// </summary>
        private IEnumerable<ApplicationDataEntity> GetRecords(SQLiteCommand command)
        {
            var files = new List<ApplicationDataEntity>();

            command.Connection = _db;

            var reader = command.ExecuteReader();
            while (reader.Read())
            {
                files.Add(PopulateRecord(reader));
            }

            return files;
        }

        /// <summary>
        /// Maps columns by position, so it depends on the table's column order: 0 id, 1 app_id, 2
        /// name, 3 app_version, 4 app_platform, 6 os_platform, up to 10 last_review_date. Both
        /// platform columns are read as text and parsed into PlatformEnum, and text that Enum.Parse
        /// cannot read throws. AddedDate and ModifiedDate are not read, so loaded entities keep
        /// their default values.
        /// </summary>
        private ApplicationDataEntity PopulateRecord(SQLiteDataReader reader)
        {
            var entity = new ApplicationDataEntity
                             {
                                 Id = reader.GetInt64(0),
                                 AppId = reader.GetInt64(1),
                                 Name = reader.GetString(2),
                                 AppVersion = reader.GetString(3),
                                 AppPlatform =
                                     (PlatformEnum)Enum.Parse(typeof(PlatformEnum), reader.GetString(4)),
                                 OsVersion = reader.GetString(5),
                                 OsPlatform =
                                     (PlatformEnum)Enum.Parse(typeof(PlatformEnum), reader.GetString(6)),
                                 AppMetaData = reader.GetString(7),
                                 FileOrFolderItemsData = reader.GetString(8),
                                 RegestryItemsData = reader.GetString(9),
                                 LastReviewDate = reader.GetDateTime(10)
                             };
            return entity;
        }
    }
}

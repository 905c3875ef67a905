/*
 * Reads and appends rows of the uns_application table and maps each row to an ApplicationEntity.
 * The query methods build commands with no connection and pass them to GetRecord or GetRecords.
 * Those attach the caller-owned _db connection, run the reader and map rows through
 * PopulateRecord. The connection must already be open. GetById, Update and Delete throw
 * NotSupportedException.
 */
using System;
using System.Collections.Generic;
using Alvario.Common.Uninstall.Data;
using System.Data.SQLite;

namespace Alvario.Data.LeftoversData
{
    public class ApplicationRepository : IRepository<ApplicationEntity>
    {
        private readonly SQLiteConnection _db;

        public ApplicationRepository(SQLiteConnection db)
        {
            _db = db;
        }

        public ApplicationEntity GetById(object id)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Case-insensitive exact match. Only the first row returned is mapped, and null comes back
        /// when nothing matches.
        /// </summary>
        public ApplicationEntity GetByName(string name)
        {
            using (
                var selectCommand =
                    new SQLiteCommand("Select * from uns_application Where name=@name COLLATE NOCASE order by name"))
            {
                selectCommand.Parameters.Add(new SQLiteParameter("@name", name));
                return GetRecord(selectCommand);
            }
        }

        public int Insert(ApplicationEntity entity)
        {
            using (
                var command =
                    new SQLiteCommand("Insert into uns_application(name, meta_data, added_date, modified_date) Values(@name, @meta_data, @added_date, @modified_date)"))
            {

                // Both timestamps are replaced with the current UTC time, overriding caller
                // values. The insert returns rows affected (1 on success), not the new id, so
                // entity.Id stays unset.
                entity.AddedDate = DateTime.UtcNow;
                entity.ModifiedDate = DateTime.UtcNow;

                command.Parameters.Add(new SQLiteParameter("@name", entity.Name));
                command.Parameters.Add(new SQLiteParameter("@meta_data", entity.MetaData));
                command.Parameters.Add(new SQLiteParameter("@added_date", entity.AddedDate));
                command.Parameters.Add(new SQLiteParameter("@modified_date", entity.ModifiedDate));

                command.Connection = _db;
                return command.ExecuteNonQuery();
            }
        }

        public void Update(ApplicationEntity entity)
        {
            throw new NotSupportedException();
        }

        public void Delete(ApplicationEntity entity)
        {
            throw new NotSupportedException();
        }

        public IEnumerable<ApplicationEntity> GetAll()
        {
            using (
                var selectCommand = new SQLiteCommand("Select * from uns_application order by name"))
            {

                return GetRecords(selectCommand);
            }
        }

        /// <summary>
        /// Returns on the first row read, so at most one entity is built; no rows gives null.
        /// </summary>
        private ApplicationEntity GetRecord(SQLiteCommand command)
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
        /// Rows are collected into a list before returning, so the list outlives the command the
        /// caller disposes.
        /// </summary>
        private IEnumerable<ApplicationEntity> GetRecords(SQLiteCommand command)
        {
            var files = new List<ApplicationEntity>();

            command.Connection = _db;

            var reader = command.ExecuteReader();
            while (reader.Read())
            {
                files.Add(PopulateRecord(reader));
            }

            return files;
        }

        /// <summary>
        /// Positional mapping: column 0 is id, 1 is name and 2 is meta_data. The date columns are
        /// not read, so AddedDate and ModifiedDate keep their defaults on loaded entities.
        /// </summary>
        private ApplicationEntity PopulateRecord(SQLiteDataReader reader)
        {
           
            var entity = new ApplicationEntity
                             {
                                 Id = reader.GetInt64(0),
                                 Name = reader.GetString(1),
                                 MetaData = reader.GetString(2)
                             };
            return entity;
        }

        /// <summary>
        /// Returns all case-insensitive exact matches; GetByName maps only the first row of the
        /// same query.
        /// </summary>
        public IEnumerable<ApplicationEntity> GetAllByName(string name)
        {
            using (
                var command =
                    new SQLiteCommand("Select * from uns_application Where name=@name COLLATE NOCASE order by name"))
            {
                command.Parameters.Add(new SQLiteParameter("@name", name));
                return GetRecords(command);
            }
        }

        public IEnumerable<ApplicationEntity> GetAllLikeName(string name)
        {
            using (
                var command =
                    new SQLiteCommand("Select * from uns_application Where name like @name COLLATE NOCASE order by name")
                )
            {
                // Wraps the name in %, so "edit" becomes "%edit%" and matches "Editor" or
                // "TextEdit". A % or _ inside name also acts as a wildcard.
                command.Parameters.Add(new SQLiteParameter("@name", string.Format("%{0}%", name)));
                return GetRecords(command);
            }
        }
    }
}

using System.Collections.Generic;

namespace Alvario.Common.Uninstall.Data
{
    /// <summary>
    /// A table of the leftovers database.
    /// </summary>
    public interface IRepository<T>
    {
        T GetById(object id);

        T GetByName(string name);

        /// <summary>
        /// Returns the number of rows added.
        /// </summary>
        int Insert(T entity);

        void Update(T entity);

        void Delete(T entity);

        IEnumerable<T> GetAll();

        IEnumerable<T> GetAllByName(string name);

        IEnumerable<T> GetAllLikeName(string name);
    }
}

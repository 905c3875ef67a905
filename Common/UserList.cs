using System;
using System.Collections.Generic;

namespace Common
{
    /// <summary>
    /// Result items kept by their path (ResultInfo.PathToFolder, which is the node's name for a
    /// node that stands for no file or folder). Paths compare without regard to case.
    /// </summary>
    public class UserList : List<UserListItem>
    {
        public void AddFromResultInfo(ResultInfo info)
        {
            if (!Contains(info))
            {
                Add(new UserListItem { Path = info.PathToFolder });
            }
        }

        public bool Remove(ResultInfo info)
        {
            return RemoveAll(item => string.Equals(item.Path, info.PathToFolder, StringComparison.OrdinalIgnoreCase)) > 0;
        }

        public bool Contains(ResultInfo info)
        {
            return Contains(info.PathToFolder);
        }

        public bool Contains(string path)
        {
            return Exists(item => string.Equals(item.Path, path, StringComparison.OrdinalIgnoreCase));
        }
    }

    public class UserListItem
    {
        public string Path { get; set; }
    }
}

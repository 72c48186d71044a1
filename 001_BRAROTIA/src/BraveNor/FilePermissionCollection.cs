using System.Collections.Generic;

namespace BRAROTIA.BraveNor
{
    public class FilePermissionCollection : List<FilePermission>
    {
        public FilePermission Add(string userName, FileAccessLevel permission)
        {
            var filePermission = new FilePermission
            {
                UserName = userName, 
                Permission = permission
            };
            base.Add(filePermission);
            return filePermission;
        }
    }
}

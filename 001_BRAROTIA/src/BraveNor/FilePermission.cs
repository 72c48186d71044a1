/*
 * Pairs a user name with the access level granted on one file.
 */
namespace BRAROTIA.BraveNor
{
    public class FilePermission
    {

        public string UserName { get; set; }
        public FileAccessLevel Permission { get; set; }

    }
}

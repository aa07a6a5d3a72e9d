/*
 * Lists permissions with implicit values Read 0, Write 1 and Delete 2, so reordering members
 * changes them.
 */
namespace Private.Cloud.Globals
{
    public enum Permission
    {
        Read,
        Write,
        Delete
    }
}

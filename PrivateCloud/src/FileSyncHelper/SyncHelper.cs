/*
 * Syncs local folders or single files in both directions by comparing last write times to the
 * whole second through FileSync's helper. The newer copy is copied over with its time kept, and
 * nothing is ever deleted.
 */
using System.IO;

namespace FileSyncHelper
{
    /// <summary>Syncs two local paths both ways: each gets what it lacks, the newer copy of a file wins.</summary>
    public class SyncHelper
    {
        public static void SyncFolder(string folderA, string folderB)
        {
            // Both roots are created first so that GetDirectories does not fail on a missing side.
            Directory.CreateDirectory(folderA);
            Directory.CreateDirectory(folderB);
            // The A-to-B pass runs first; copies it makes carry their source's time, so the B-to-A
            // pass sees them as equal and leaves them alone.
            CopyNewer(new DirectoryInfo(folderA), folderB);
            CopyNewer(new DirectoryInfo(folderB), folderA);
        }

        public static void SyncFile(string fileA, string fileB)
        {
            bool hasA = File.Exists(fileA), hasB = File.Exists(fileB);
            // When both copies fall in the same second, or neither file exists, nothing is copied.
            if (hasA && (!hasB || IsNewer(fileA, fileB)))
                CopyFile(fileA, fileB);
            else if (hasB && (!hasA || IsNewer(fileB, fileA)))
                CopyFile(fileB, fileA);
        }

        private static void CopyNewer(DirectoryInfo source, string target)
        {
            foreach (DirectoryInfo sub in source.GetDirectories())
            {
                string targetSub = Path.Combine(target, sub.Name);
                Directory.CreateDirectory(targetSub);
                CopyNewer(sub, targetSub);
            }
            foreach (FileInfo file in source.GetFiles())
            {
                string targetFile = Path.Combine(target, file.Name);
                if (!File.Exists(targetFile) || IsNewer(file.FullName, targetFile))
                    CopyFile(file.FullName, targetFile);
            }
        }

        private static bool IsNewer(string file, string than)
        {
            return FileSync.SyncFileHelper.IsNewer(File.GetLastWriteTimeUtc(file).Ticks, File.GetLastWriteTimeUtc(than).Ticks);
        }

        private static void CopyFile(string source, string target)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(source, target, true);
            // The target gets the source's time explicitly, so later comparisons treat the pair as
            // equal.
            File.SetLastWriteTimeUtc(target, File.GetLastWriteTimeUtc(source));
        }
    }
}

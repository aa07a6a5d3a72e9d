/*
 * Keeps a local folder in step with the one across a socket using a binary protocol with no
 * delimiters. Sync writes a count and one record per entry, then answers each requested path with
 * an Int64 length and the raw bytes. HandleSync reads that offer, writes back a count and the
 * paths it wants, then reads the bodies in that same order. The two ends must read and write the
 * same fields in the same order, or every later read is misaligned.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace FileSync
{
    /// <summary>
    /// The percent is done * 100 / total, taken before the item is sent or received, so it runs
    /// from 0 up to just under 100.
    /// </summary>
    public delegate void SyncProgressUpdateEvent(int percent, string item);

    internal static class SyncFileHelper
    {
        /// <summary>
        /// Compares last write times in whole seconds: a copied file gets its source's time, but file systems
        /// keep it at different precisions.
        /// </summary>
        public static bool IsNewer(long ticks, long thanTicks)
        {
            // Integer division drops the fractional second: 10.9 s against 10.2 s gives 10 > 10,
            // false, while 11.0 s against 10.9 s gives 11 > 10, true.
            return ticks / TimeSpan.TicksPerSecond > thanTicks / TimeSpan.TicksPerSecond;
        }
    }

    /// <summary>
    /// Syncs a folder with the folder at the other end of a socket. Sync() offers this folder's entries
    /// (relative path, size, last write time) and sends those the other end asks for; HandleSync() takes
    /// an offer and asks for the entries this folder lacks or holds an older copy of. One end calls
    /// Sync() then HandleSync(), the other HandleSync() then Sync(): afterwards both hold the newer copies.
    /// </summary>
    public class FolderSync
    {
        /// <summary>
        /// Static, so all instances in the process share it; each Sync or HandleSync call
        /// overwrites it with its own result.
        /// </summary>
        public static string SyncSummary = "";
        public SyncProgressUpdateEvent ProgressUpdateEvent;
        /// <summary>When true, HandleSync deletes the local files that the offering end does not have.</summary>
        public bool IsSyncDeletedFiles = false;

        private readonly string folderPath;
        private readonly BinaryReader reader;
        private readonly BinaryWriter writer;
        /// <summary>
        /// Holds lowercase values compared with Path.GetExtension, so each entry must carry the
        /// leading dot, as in ".tmp".
        /// </summary>
        private readonly List<string> excludedExtensions = new List<string>();

        private class Entry
        {
            public string RelativePath;
            public long Size; // -1 for a folder
            public long LastWriteTicks;
        }

        public FolderSync(Socket socket, string folderPath)
        {
            this.folderPath = folderPath;
            // Passing false leaves the socket open when the stream is disposed; the reader and
            // writer both use this one stream.
            NetworkStream stream = new NetworkStream(socket, false);
            reader = new BinaryReader(stream, Encoding.UTF8);
            writer = new BinaryWriter(stream, Encoding.UTF8);
        }

        public void AddFileExtensiontoExclude(string extension)
        {
            excludedExtensions.Add(extension.ToLowerInvariant());
        }

        public void Sync()
        {
            List<Entry> entries = new List<Entry>();
            ListEntries(new DirectoryInfo(folderPath), "", entries);
            // Wire order is an Int32 count, then for each entry a length-prefixed UTF-8 string and
            // two Int64 values, exactly as HandleSync reads them.
            writer.Write(entries.Count);
            foreach (Entry entry in entries)
            {
                writer.Write(entry.RelativePath);
                writer.Write(entry.Size);
                writer.Write(entry.LastWriteTicks);
            }
            // Flushed before reading, because the other end reads the whole offer before it
            // replies.
            writer.Flush();

            // The reply is a count followed by paths, and the file bodies go back in that order;
            // File.OpenRead throws if a requested file has gone meanwhile.
            int requested = reader.ReadInt32();
            for (int i = 0; i < requested; i++)
            {
                string relativePath = reader.ReadString();
                ReportProgress(i, requested, relativePath);
                using (FileStream file = File.OpenRead(LocalPath(relativePath)))
                {
                    // The length goes out first so the receiver knows where this file's bytes end
                    // and the next length begins.
                    writer.Write(file.Length);
                    file.CopyTo(writer.BaseStream);
                }
                writer.Flush();
            }
            SyncSummary = requested + " file(s) sent.";
        }

        public void HandleSync()
        {
            int count = reader.ReadInt32();
            List<Entry> wanted = new List<Entry>();
            // Compared case-insensitively, and used after the transfer to decide which local files
            // to delete.
            HashSet<string> offered = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < count; i++)
            {
                Entry entry = new Entry { RelativePath = reader.ReadString(), Size = reader.ReadInt64(), LastWriteTicks = reader.ReadInt64() };
                offered.Add(entry.RelativePath);
                string localPath = LocalPath(entry.RelativePath);
                // Folders are created even when empty and are never requested; a file is requested
                // only when it is missing here or the offered copy is newer by at least one whole
                // second.
                if (entry.Size < 0)
                    Directory.CreateDirectory(localPath);
                else if (!IsExcluded(entry.RelativePath) && (!File.Exists(localPath) || SyncFileHelper.IsNewer(entry.LastWriteTicks, File.GetLastWriteTimeUtc(localPath).Ticks)))
                    wanted.Add(entry);
            }
            writer.Write(wanted.Count);
            foreach (Entry entry in wanted)
                writer.Write(entry.RelativePath);
            writer.Flush();

            // One 64 KiB buffer is reused for every file.
            byte[] buffer = new byte[65536];
            for (int i = 0; i < wanted.Count; i++)
            {
                ReportProgress(i, wanted.Count, wanted[i].RelativePath);
                string localPath = LocalPath(wanted[i].RelativePath);
                // The parent folder is created even if no folder entry for it was processed.
                Directory.CreateDirectory(Path.GetDirectoryName(localPath));
                long remaining = reader.ReadInt64();
                using (FileStream file = File.Create(localPath))
                {
                    while (remaining > 0)
                    {
                        // The read is capped at the bytes still owed for this file, so the next
                        // file's length prefix is not consumed; the cast cannot overflow because
                        // the value is at most 65536.
                        int read = reader.Read(buffer, 0, (int)Math.Min(buffer.Length, remaining));
                        // A zero read means the stream ended before this file was complete.
                        if (read <= 0)
                            throw new IOException("Connection closed during sync of " + wanted[i].RelativePath);
                        file.Write(buffer, 0, read);
                        remaining -= read;
                    }
                }
                // The copy takes the sender's time, so the next comparison finds the two equal
                // rather than newer.
                File.SetLastWriteTimeUtc(localPath, new DateTime(wanted[i].LastWriteTicks, DateTimeKind.Utc));
            }

            int deleted = 0;
            if (IsSyncDeletedFiles)
            {
                List<Entry> local = new List<Entry>();
                ListEntries(new DirectoryInfo(folderPath), "", local);
                foreach (Entry entry in local)
                {
                    // Only files are deleted; empty folders remain. Excluded files are never
                    // listed here, so they are never deleted.
                    if (entry.Size >= 0 && !offered.Contains(entry.RelativePath))
                    {
                        File.Delete(LocalPath(entry.RelativePath));
                        deleted++;
                    }
                }
            }
            // For example: "3 file(s) received, 1 deleted."
            SyncSummary = wanted.Count + " file(s) received" + (IsSyncDeletedFiles ? ", " + deleted + " deleted." : ".");
        }

        /// <summary>
        /// Walks depth first and adds each folder's entry before its contents. Paths are joined
        /// with backslashes whatever the platform, and LocalPath turns them back into local
        /// separators.
        /// </summary>
        private void ListEntries(DirectoryInfo directory, string prefix, List<Entry> entries)
        {
            // A missing folder adds nothing, so an absent root offers an empty list.
            if (!directory.Exists)
                return;
            foreach (DirectoryInfo sub in directory.GetDirectories())
            {
                entries.Add(new Entry { RelativePath = prefix + sub.Name, Size = -1 });
                ListEntries(sub, prefix + sub.Name + "\\", entries);
            }
            foreach (FileInfo file in directory.GetFiles())
            {
                if (!IsExcluded(file.Name))
                    entries.Add(new Entry { RelativePath = prefix + file.Name, Size = file.Length, LastWriteTicks = file.LastWriteTimeUtc.Ticks });
            }
        }

        private bool IsExcluded(string name)
        {
            return excludedExtensions.Contains(Path.GetExtension(name).ToLowerInvariant());
        }

        private string LocalPath(string relativePath)
        {
            return Path.Combine(folderPath, relativePath.Replace('\\', Path.DirectorySeparatorChar));
        }

        private void ReportProgress(int done, int total, string item)
        {
            // Never divides by zero, because both callers run this only inside loops that require
            // total > 0; for example, 3 of 8 gives 37.
            if (ProgressUpdateEvent != null)
                ProgressUpdateEvent(done * 100 / total, item);
        }
    }
}

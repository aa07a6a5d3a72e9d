using System;
using System.IO;
using Private.Cloud.BLL;

namespace PrivateCloud.Tests
{
    /// <summary>Runs a test in a fresh temp folder holding a new database made from the shipped schema.</summary>
    public static class TestDatabase
    {
        static TestDatabase()
        {
            // The test host names its config file relative to the first working folder: load it before moving.
            System.Configuration.ConfigurationManager.GetSection("connectionStrings");
        }

        public static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "pc-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Environment.CurrentDirectory = folder;
            new BLLUser().CreateSchema(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Schema.sql")));
            return folder;
        }
    }
}

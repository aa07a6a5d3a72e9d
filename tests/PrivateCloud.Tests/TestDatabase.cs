using System;
using System.Configuration;
using System.IO;
using System.Reflection;
using Private.Cloud.BLL;

namespace PrivateCloud.Tests
{
    /// <summary>Runs a test in a fresh temp folder holding a new database made from the shipped schema.</summary>
    public static class TestDatabase
    {
        private static readonly FieldInfo configSystemField = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.Static | BindingFlags.NonPublic);
        private static readonly object testConfigSystem;

        static TestDatabase()
        {
            ConfigurationManager.RefreshSection("connectionStrings");
            testConfigSystem = configSystemField.GetValue(null);
        }

        /// <summary>
        /// Under Mono, the first read of a settings class (the licence library's) makes the configuration
        /// manager switch to the test host's own configuration: switch back to the test assembly's.
        /// </summary>
        private static void KeepTestConfiguration()
        {
            if (ConfigurationManager.ConnectionStrings["BELRERENConnectionString"] == null)
            {
                configSystemField.SetValue(null, testConfigSystem);
                ConfigurationManager.RefreshSection("connectionStrings");
            }
        }

        public static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "pc-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Environment.CurrentDirectory = folder;
            KeepTestConfiguration();
            new BLLUser().CreateSchema(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Schema.sql")));
            return folder;
        }
    }
}

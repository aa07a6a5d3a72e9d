using System;
using System.Net;
using System.Net.Mail;
using System.Net.Sockets;
using IWshRuntimeLibrary;
using Microsoft.Win32;

namespace Private.Cloud.Common
{
    public class CommonFunctions
    {
        private const string RunKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";

        /// <summary>True when the program has an entry in the current user's Run key.</summary>
        public static bool GetAutoStartStatus(string appName)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RunKey))
            {
                return key != null && key.GetValue(appName) != null;
            }
        }

        /// <summary>Adds or removes the program's entry in the current user's Run key.</summary>
        public static void AutoStartSoftware(string appName, bool autoStart, string executablePath)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RunKey))
            {
                if (autoStart)
                    key.SetValue(appName, "\"" + executablePath + "\"");
                else if (key.GetValue(appName) != null)
                    key.DeleteValue(appName);
            }
        }

        /// <summary>Creates a shortcut to the folder in a special folder (and its sub folder, if given).</summary>
        public static void CreateFolderShortcut(string path, Environment.SpecialFolder type, string extraPath)
        {
            if (!string.IsNullOrEmpty(extraPath))
                extraPath = "\\" + extraPath;
            IWshShortcut shortcut = new WshShellClass().CreateShortcut(Environment.GetFolderPath(type) + extraPath + "\\BelreRen.lnk") as IWshShortcut;
            shortcut.TargetPath = path;
            shortcut.WorkingDirectory = path;
            shortcut.Description = "BelreRen Server Folder";
            shortcut.Save();
        }

        /// <summary>The first IPv4 address of this machine, or "" when it has none.</summary>
        public static string GetLocalIPAddress()
        {
            foreach (IPAddress address in Dns.GetHostEntry(Dns.GetHostName()).AddressList)
            {
                if (address.AddressFamily == AddressFamily.InterNetwork)
                    return address.ToString();
            }
            return "";
        }

        public static bool IsValidEmail(string email)
        {
            try
            {
                return new MailAddress(email).Address == email;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}

using System;

namespace Private.Cloud.Protection
{
    /// <summary>The licence data that LicenseHelper keeps, encrypted line by line, in lic.dat.</summary>
    public class LicenseFile
    {
        public DateTime InstallationDate;
        public DateTime UseDate;
        public bool IsFirstTime;
        public bool IsExpired;
        public bool IsUnauthotizedDateChange;
        public string ProductKey;
        public int DaysAllowed;
        public int AllowedUsers;
        public ProductState State;
    }
}

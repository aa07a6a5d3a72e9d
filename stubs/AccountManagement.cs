// Stand-in for System.DirectoryServices.AccountManagement, which Mono lacks: a plain directory read
// from the file directory.txt in the working folder, one account a line:
//   name|password|locked (true/false)|enabled (true/false)|first name|last name
// The context's domain name is not used: every context sees the same accounts.
using System.Collections.Generic;
using System.IO;

namespace System.DirectoryServices.AccountManagement
{
    public enum ContextType
    {
        Machine,
        Domain,
        ApplicationDirectory
    }

    public class PrincipalContext : IDisposable
    {
        public const string DirectoryFile = "directory.txt";

        public PrincipalContext(ContextType contextType, string name) { }

        internal List<UserPrincipal> ReadAccounts()
        {
            List<UserPrincipal> accounts = new List<UserPrincipal>();
            if (!File.Exists(DirectoryFile))
                return accounts;
            foreach (string line in File.ReadAllLines(DirectoryFile))
            {
                string[] fields = line.Split('|');
                if (fields.Length < 6)
                    continue;
                accounts.Add(new UserPrincipal(this)
                {
                    SamAccountName = fields[0], password = fields[1], lockedOut = bool.Parse(fields[2]),
                    Enabled = bool.Parse(fields[3]), GivenName = fields[4], Surname = fields[5]
                });
            }
            return accounts;
        }

        public bool ValidateCredentials(string userName, string password)
        {
            UserPrincipal user = UserPrincipal.FindByIdentity(this, userName);
            return user != null && user.password == password;
        }

        public void Dispose() { }
    }

    public class Principal : IDisposable
    {
        public string SamAccountName { get; set; }

        public void Dispose() { }
    }

    public class UserPrincipal : Principal
    {
        internal readonly PrincipalContext Context;
        internal string password;
        internal bool lockedOut;

        public UserPrincipal(PrincipalContext context) { Context = context; }

        public bool? Enabled { get; set; }
        public string GivenName { get; set; }
        public string Surname { get; set; }

        public bool IsAccountLockedOut() { return lockedOut; }

        public static UserPrincipal FindByIdentity(PrincipalContext context, string identityValue)
        {
            // Matches only the account name, ignoring case. The real FindByIdentity also accepts
            // other identity forms, such as a user principal name or a SID.
            return context.ReadAccounts().Find(u => string.Equals(u.SamAccountName, identityValue, StringComparison.OrdinalIgnoreCase));
        }
    }

    public class PrincipalSearcher : IDisposable
    {
        private readonly UserPrincipal queryFilter;

        public PrincipalSearcher(UserPrincipal queryFilter) { this.queryFilter = queryFilter; }

        /// <summary>
        /// Returns every account and ignores the filter's property values. The real searcher
        /// returns only the principals that match the properties set on the filter.
        /// </summary>
        public IEnumerable<Principal> FindAll() { return queryFilter.Context.ReadAccounts().ConvertAll(u => (Principal)u); }

        public void Dispose() { }
    }
}

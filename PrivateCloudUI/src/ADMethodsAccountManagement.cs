/*
 * Answers questions about domain user accounts through System.DirectoryServices.AccountManagement.
 * Every method opens its own PrincipalContext on the stored domain and disposes it before
 * returning, so no connection is held between calls. Lookups that find no user answer false
 * instead of throwing.
 */
using System;
using System.Data;
using System.DirectoryServices.AccountManagement;
using Cryptography;

namespace Private.Cloud.UI
{
    /// <summary>The users of the directory (Active Directory) of a domain.</summary>
    public class ADMethodsAccountManagement
    {
        private readonly string domain;

        public ADMethodsAccountManagement(string domain)
        {
            this.domain = domain;
        }

        private UserPrincipal GetUser(PrincipalContext context, string userName)
        {
            // FindByIdentity returns null for an unknown name, and the callers turn that into
            // false.
            return UserPrincipal.FindByIdentity(context, userName);
        }

        /// <summary>The password comes as the client sends it, encrypted.</summary>
        public bool ValidateCredentials(string userName, string encryptedPassword)
        {
            using (PrincipalContext context = new PrincipalContext(ContextType.Domain, domain))
            {
                // The password is decrypted with the shared helper before validation; input that
                // is not valid Base64 throws a FormatException, which is not caught here.
                return context.ValidateCredentials(userName, CryptographyHelper.GetCryptedText(encryptedPassword, false));
            }
        }

        public bool IsUserExisiting(string userName)
        {
            using (PrincipalContext context = new PrincipalContext(ContextType.Domain, domain))
            {
                return GetUser(context, userName) != null;
            }
        }

        public bool IsAccountLocked(string userName)
        {
            using (PrincipalContext context = new PrincipalContext(ContextType.Domain, domain))
            {
                UserPrincipal user = GetUser(context, userName);
                // An unknown user counts as not locked.
                return user != null && user.IsAccountLockedOut();
            }
        }

        public bool IsActive(string userName)
        {
            using (PrincipalContext context = new PrincipalContext(ContextType.Domain, domain))
            {
                UserPrincipal user = GetUser(context, userName);
                // Enabled is a nullable bool, so comparing it with true makes an unknown state
                // count as inactive.
                return user != null && user.Enabled == true;
            }
        }

        /// <summary>All users of the directory: username, firstname, lastname.</summary>
        public DataTable GetADUserList()
        {
            DataTable users = new DataTable();
            users.Columns.Add("username");
            users.Columns.Add("firstname");
            users.Columns.Add("lastname");
            using (PrincipalContext context = new PrincipalContext(ContextType.Domain, domain))
            using (PrincipalSearcher searcher = new PrincipalSearcher(new UserPrincipal(context)))
            {
                foreach (Principal principal in searcher.FindAll())
                {
                    // FindAll can yield other principal types, so only user principals are added.
                    UserPrincipal user = principal as UserPrincipal;
                    if (user != null)
                        users.Rows.Add(user.SamAccountName, user.GivenName, user.Surname);
                }
            }
            return users;
        }
    }
}

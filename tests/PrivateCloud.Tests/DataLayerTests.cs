using System.Data;
using System.Reflection;
using Cryptography;
using Private.Cloud.BLL;
using Xunit;

namespace PrivateCloud.Tests
{
    public class DataLayerTests
    {
        private readonly BLLUser bll = new BLLUser();

        /// <summary>
        /// Each test gets a new database folder, since xUnit constructs the class again for every
        /// test.
        /// </summary>
        public DataLayerTests() { TestDatabase.NewFolder(); }

        [Fact]
        public void AdminIsCreatedAndLogsInWithItsEncryptedPassword()
        {
            // LoginUser is given the encrypted text, and it matches only the encrypted form stored
            // at creation.
            string pwd = CryptographyHelper.GetCryptedText("secret", true);
            bll.CreateAdminUser("admin", pwd, "/srv/master", "127.0.0.1", "/srv/master", "8001", "a@b.c");
            DataTable admin = bll.GetAdminDetail();
            Assert.Equal("8001", admin.Rows[0]["SERVERPORT"].ToString());
            Assert.True(bll.LoginUser("admin", pwd));
            Assert.False(bll.LoginUser("admin", CryptographyHelper.GetCryptedText("wrong", true)));
            Assert.True((bool)bll.GetUserDetail("admin").Rows[0]["ISADMIN"]);
        }

        [Fact]
        public void NewUserIsActiveAndKeepsItsPasswordUntilDeleted()
        {
            // The apostrophe checks that names are quoted correctly in the SQL.
            bll.CreateUser("o'neil", CryptographyHelper.GetCryptedText("pw", true), "/srv/oneil");
            DataTable user = bll.GetUserDetail("o'neil");
            // GetCryptedText with false decrypts the stored password back to "pw".
            Assert.Equal("pw", CryptographyHelper.GetCryptedText(user.Rows[0]["PASSWORD"].ToString(), false));
            Assert.True((bool)user.Rows[0]["ISACTIVE"]);
            Assert.False((bool)user.Rows[0]["ISADUSER"]);
            Assert.Equal(1, bll.isUserExist("o'neil"));

            bll.DeleteUser("o'neil");
            Assert.Equal(0, bll.isUserExist("o'neil"));
        }

        [Fact]
        public void FolderSettingsAreInsertedThenUpdated()
        {
            // The password is stored as given; these data-layer tests do not need it to be
            // encrypted.
            bll.CreateUser("bob", "x", "/srv/bob");
            string id = bll.GetUserDetail("bob").Rows[0]["USERID"].ToString();
            // The first call inserts the row for this user and machine, and the second updates
            // that same row. Each affects one row, and only one row remains.
            Assert.Equal(1, bll.SaveUserSettings(id, "/home/bob/cloud", "PC1", "false", "", "false", "true"));
            Assert.Equal(1, bll.SaveUserSettings(id, "/home/bob/other", "PC1", "true", "10", "true", "false"));
            DataTable folders = bll.GetUserFolder(id, "PC1");
            Assert.Single(folders.Rows);
            Assert.Equal("/home/bob/other", folders.Rows[0]["USERFOLDERPATH"].ToString());
            Assert.Equal("10", folders.Rows[0]["AUTOSYNCTIME"].ToString());
            Assert.True((bool)folders.Rows[0]["ISAUTOSYNC"]);
        }

        [Fact]
        public void SharingRecordListsItsUsersUntilRemoved()
        {
            bll.CreateUser("bob", "x", "/srv/bob");
            string id = bll.GetUserDetail("bob").Rows[0]["USERID"].ToString();
            int sharingId = bll.CreateSharingRecord(id, "folder", "/home/bob/docs", "/srv/bob/docs", "1", "0", "1", "7,8");
            // Saving the same user and path again returns the existing sharing id and replaces its
            // rights and users, so "7,8" becomes "7".
            Assert.Equal(sharingId, bll.CreateSharingRecord(id, "folder", "/home/bob/docs", "/srv/bob/docs", "1", "1", "1", "7"));

            bll.CreateSharingRecord(id, "file", "/home/bob/a.txt", "/srv/bob/a.txt", "1", "0", "0", "7,9");
            DataTable sharings = bll.GetSharingSettingByUserId(id);
            // SHARING_DETAILS holds path*read*write*delete*user ids, in the order the records were
            // created.
            Assert.Equal("/home/bob/docs*1*1*1*7", sharings.Rows[0]["SHARING_DETAILS"].ToString());
            Assert.Equal("/home/bob/a.txt*1*0*0*7,9", sharings.Rows[1]["SHARING_DETAILS"].ToString());
            bll.RemoveSharing(id, "/home/bob/a.txt");
            Assert.Equal("7", bll.GetSharingSettingForUserId(id).Rows[0]["SHARED_USER_LIST"].ToString());
            // User 7 is still shared on docs. User 9 was shared only on a.txt, which is now
            // removed.
            Assert.Single(bll.GetSharingSettingForSharedUser("7").Rows);

            bll.RemoveSharing(id, "/home/bob/docs");
            Assert.Empty(bll.GetSharingSettingByUserId(id).Rows);
            Assert.Empty(bll.GetSharingSettingForSharedUser("7").Rows);
        }

        [Fact]
        public void EmailSettingsOfTheCustomServerAreUpdated()
        {
            // A new database already has exactly one row for email server 2.
            Assert.Single(bll.GetEmailSettings(2).Rows);
            // The last argument picks the server entry; 1 and 0 are read back as authentication on
            // and SSL off.
            bll.UpdateEmailSettings("u", "p", "Me", "me@x.y", "127.0.0.1", "2525", 1, 0, 3);
            DataRow custom = bll.GetEmailSettings(3).Rows[0];
            Assert.Equal("2525", custom["port"].ToString());
            Assert.True(bool.Parse(custom["authentication"].ToString()));
            Assert.False(bool.Parse(custom["ssl"].ToString()));

            // the server window shows the stored port, not the SSL box's default one
            bll.UpdateEmailSettings("u", "p", "Me", "me@x.y", "127.0.0.1", "2465", 1, 1, 3);
            Private.Cloud.UI.frmPrivateCloudUI form = new Private.Cloud.UI.frmPrivateCloudUI();
            typeof(Private.Cloud.UI.frmPrivateCloudUI).GetMethod("LoadEmailSettings", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { 3 });
            Assert.Equal("2465", ((System.Windows.Forms.TextBox)typeof(Private.Cloud.UI.frmPrivateCloudUI).GetField("txtEmailPort", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form)).Text);
        }
    }
}

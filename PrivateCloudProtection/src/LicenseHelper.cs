/*
 * Decides at start-up whether the product runs as activated, trial, expired, deactivated or
 * blocked. It keeps license state either in a nine-line file in the working directory or, when
 * isSaveInRegistry is set, under a current-user registry key at globalPath. Activation is the
 * entry point: it loads the file into licFile, reads the disk serial through WMI, then combines a
 * product-key check against the remote activation service, a trial-period check and a
 * clock-rollback check. Depending on which checks fail, it prompts the user and may open the
 * dlgProductKey dialog, whose result SetLicenseFile writes back. File-mode helpers, Deactivate and
 * ActivateDeactivatedLicense read licFile, so they need LoadLicenseFile, and therefore Activation,
 * to have run first.
 */
using System;
using Microsoft.Win32;
using System.Windows.Forms;
using Cryptography;
using System.IO;
using System.Management;
using Private.Cloud.Protection.BelreRenService;

namespace Private.Cloud.Protection
{
    public class LicenseHelper
    {
        /// <summary>
        /// When true, dates, password and the blacklist flag come from the registry key at
        /// globalPath instead of licFile; every state helper branches on it.
        /// </summary>
        public bool isSaveInRegistry = false;
        /// <summary>
        /// Endpoint assigned to each ActivationService instance before it is called.
        /// </summary>
        public string ActivationServiceUrl = "http://api.activation-service.example/ActivationService.asmx";
        /// <summary>
        /// Disk serial that Activation fills from GetHDIdentifier and passes to Verify and to the
        /// product-key dialog; it stays empty until Activation runs.
        /// </summary>
        private string HDSerialNo = "";
        /// <summary>
        /// Relative name, so the file is resolved against the process's current working directory.
        /// </summary>
        const string licFilePath = "lic.dat";
        private string globalPath;
        /// <summary>
        /// Copied from licFile.DaysAllowed in Activation; only dayDifPutPresent reads it.
        /// </summary>
        private int trialDays;

        /// <summary>
        /// In-memory copy of the license file; null until LoadLicenseFile runs.
        /// </summary>
        public LicenseFile licFile;

        /// <summary>
        /// In registry mode, stamps both Install and Use with today's short date string so that
        /// later reads in checkfirstDate and dayDifPutPresent find values; in file mode it does
        /// nothing.
        /// </summary>
        private void firstTime()
        {
            if (isSaveInRegistry)
            {
                RegistryKey myKey = Registry.CurrentUser;
                RegistryKey rk = myKey.CreateSubKey(globalPath);
                DateTime nw = DateTime.Now;
                String date = nw.ToShortDateString();
                rk.SetValue("Install", date);
                rk.SetValue("Use", date);
            }
            else
            {
            }
        }

        /// <summary>
        /// Returns the sentinel "First" when there is no install record (no Install value, or
        /// licFile.IsFirstTime set), otherwise the install date as a short date string; Activation
        /// only compares the result with "First".
        /// </summary>
        private string checkfirstDate()
        {
            if (isSaveInRegistry)
            {
                RegistryKey myKey = Registry.CurrentUser;
                // CreateSubKey opens the key if it exists and creates it otherwise, so these reads
                // do not fail on a missing key.
                RegistryKey rk = myKey.CreateSubKey(globalPath);
                String installDate = (string)rk.GetValue("Install");
                if (rk.GetValue("Install") == null)
                    return "First";
                return installDate;
            }
            else
            {
                if (licFile.IsFirstTime)
                    return "First";
                return licFile.InstallationDate.ToShortDateString();
            }
        }
        private bool checkProductKey()
        {
            if (isSaveInRegistry)
            {
                string f = "";
                RegistryKey myKey = Registry.CurrentUser;
                RegistryKey rk = myKey.CreateSubKey(globalPath);
                // A missing Password value reads as null, which is not equal to the empty string,
                // so this branch then returns false.
                string password = (string)rk.GetValue("Password");
                if (password == f)
                    return true;
                return false;
            }
            else
            {
                // In file mode a non-empty key is checked remotely. The reply must be "True" or
                // "False" (any case) for bool.Parse; any other text throws, shows the message and
                // gives false, as does a failed call.
                if (licFile.ProductKey != "")
                {
                    //verify with webservice
                    ActivationService activationService = new ActivationService();
                    activationService.Url = ActivationServiceUrl;
                    try
                    {
                        string ret = activationService.Verify(licFile.ProductKey, HDSerialNo);
                        string password = licFile.ProductKey;
                        if (bool.Parse(ret))
                            return true;
                        return false;
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                        return false;
                    }                    
                }
                else return false;
            }
        }

        /// <summary>
        /// Example: DaysAllowed 14 with install ten and a half days ago gives 14 - 10 = 4; Days
        /// counts whole days only, and the result goes negative after the allowance runs out.
        /// </summary>
        private int GetRemainingDays()
        {
            return licFile.DaysAllowed - DateTime.Now.Subtract(licFile.InstallationDate).Days;
        }

        /// <summary>
        /// A stored IsExpired flag short-circuits to false, so once set the license stays expired
        /// until SetLicenseFile clears it. Otherwise elapsed whole days are compared inclusively:
        /// with 14 allowed, day 14 passes and day 15 fails, setting IsExpired in memory only until
        /// a later UpdateLicenseFile saves it.
        /// </summary>
        private bool checkTimeLimit()
        {

            if (licFile.IsExpired)
                return false;
            else
            {
                try
                {
                    if (System.DateTime.Now.Subtract(licFile.InstallationDate).Days <= licFile.DaysAllowed)
                        return true;
                    else
                    {
                        licFile.IsExpired = true;
                        return false;
                    }

                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    return false;
                }
            }
        }

        /// <summary>
        /// Asks the service for the user count of the stored key; a non-integer reply or a failed
        /// call shows the message and returns 0, which Activation then stores in AllowedUsers.
        /// </summary>
        private int GetAllowedNoOfUsers()
        {
            ActivationService activationService = new ActivationService();
            activationService.Url = ActivationServiceUrl;
            try
            {
                string ret = activationService.GetAllowedNoOfUsers(licFile.ProductKey.ToString());
                return int.Parse(ret);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return 0;
            }
        }

        /// <summary>
        /// Truncates now to midnight by round-tripping through the short date string, then measures
        /// whole days since install and since last use, and records today as the last use. A
        /// negative last-use gap or a negative install gap gives "Error". With trialDays 14, an
        /// install three days ago gives "11" and one fifteen days ago gives "Expired".
        /// </summary>
        private string dayDifPutPresent()
        {
            
            DateTime tnw = DateTime.Now;
            string sTnw = tnw.ToShortDateString();
            // Convert.ToDateTime parses with the current culture, the same culture
            // ToShortDateString used to build sTnw.
            DateTime NOW = Convert.ToDateTime(sTnw);
            string dateInstall;
            int diffUse=0, diffInstall=0;
            if (isSaveInRegistry)
            {
                RegistryKey myKey = Registry.CurrentUser;
                RegistryKey rk = myKey.CreateSubKey(globalPath);
                dateInstall = (string)rk.GetValue("Install");
                DateTime FromDate = Convert.ToDateTime(dateInstall);
                TimeSpan different = NOW.Subtract(FromDate);
                diffInstall = (int)different.TotalDays;
                string dateUse = (string)rk.GetValue("Use");
                DateTime UseDate = Convert.ToDateTime(dateUse);
                TimeSpan ToD = NOW.Subtract(UseDate);
                diffUse = (int)ToD.TotalDays;
                // Written after both differences are computed so the next call measures from
                // today.
                rk.SetValue("Use", sTnw);
            }
            else
            {
                TimeSpan different = NOW.Subtract(licFile.InstallationDate);
                TimeSpan ToD = NOW.Subtract(licFile.UseDate);

                diffInstall = (int)different.TotalDays;
                diffUse = (int)ToD.TotalDays;
                // Unlike the registry branch, this keeps the time of day, though UpdateLicenseFile
                // later stores only the date.
                licFile.UseDate = System.DateTime.Now;
            }
        if (diffUse >= 0)
        {
            if (diffInstall < 0)
                return "Error";
            else
            {
                if (diffInstall >= 0 && diffInstall <= trialDays)
                    return Convert.ToString(trialDays - diffInstall);
                else return "Expired";
            }
        }
        else
            return "Error";

        }


        /// <summary>
        /// Marks the install as tampered, either as a Black value in the registry or as
        /// IsUnauthotizedDateChange on licFile, which reaches disk only with the next
        /// UpdateLicenseFile.
        /// </summary>
        private void blackList()
        {
            if (isSaveInRegistry)
            {
                Registry.CurrentUser.CreateSubKey(globalPath).SetValue("Black", "True");
            }
            else
            {
                licFile.IsUnauthotizedDateChange=true;
            }
        }
        /// <summary>
        /// Registry mode reports true whenever any Black value exists, whatever it holds. File mode
        /// treats the current time being earlier than the saved UseDate as a clock moved back.
        /// </summary>
        private bool blackListCheck()
        {
            if (isSaveInRegistry)
            {
                RegistryKey myKey = Registry.CurrentUser;
                RegistryKey rk = myKey.CreateSubKey(globalPath);
                String date = (string)rk.GetValue("Black");
                if (rk.GetValue("Black") == null)
                    return false;
                return true;
            }
            else
            {
                if (DateTime.Now < licFile.UseDate)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// Reads the nine lines in a fixed order (install date, use date, first-time, expired,
        /// date-change flag, key, days allowed, allowed users, state) that must match
        /// UpdateLicenseFile. A missing file yields trial defaults of 14 days, one user and
        /// TrialVersion. Any read or parse error is swallowed, leaving fields from the failing line
        /// onward as a new LicenseFile holds them.
        /// </summary>
        private void LoadLicenseFile()
        {
            try
            {
                licFile = new LicenseFile();
                if (File.Exists(licFilePath))
                {
                    string[] data = System.IO.File.ReadAllLines(licFilePath);
                    // Each line goes through GetCryptedText with false, the reverse of the true
                    // flag used when writing; DateTime.Parse uses the current culture, so a file
                    // written under another date format can fail here and land in the catch.
                    licFile.InstallationDate = DateTime.Parse(Cryptography.CryptographyHelper.GetCryptedText(data[0], false));
                    licFile.UseDate = DateTime.Parse(Cryptography.CryptographyHelper.GetCryptedText(data[1], false));
                    licFile.IsFirstTime = bool.Parse(Cryptography.CryptographyHelper.GetCryptedText(data[2], false));
                    licFile.IsExpired = bool.Parse(Cryptography.CryptographyHelper.GetCryptedText(data[3], false));
                    licFile.IsUnauthotizedDateChange = bool.Parse(Cryptography.CryptographyHelper.GetCryptedText(data[4], false));
                    licFile.ProductKey = Cryptography.CryptographyHelper.GetCryptedText(data[5], false);
                    licFile.DaysAllowed = int.Parse(Cryptography.CryptographyHelper.GetCryptedText(data[6], false));
                    licFile.AllowedUsers = int.Parse(Cryptography.CryptographyHelper.GetCryptedText(data[7], false));
                    licFile.State = (ProductState)int.Parse(Cryptography.CryptographyHelper.GetCryptedText(data[8], false));
                }
                else
                {
                    licFile.InstallationDate = System.DateTime.Now;
                    licFile.UseDate = System.DateTime.Now;
                    licFile.IsFirstTime = true;
                    licFile.IsExpired = false;
                    licFile.IsUnauthotizedDateChange = false;
                    licFile.ProductKey = "";
                    licFile.DaysAllowed = 14;
                    licFile.AllowedUsers = 1;
                    licFile.State = ProductState.TrialVersion;
                }
            }
            catch (Exception ex) //file missing or something
            {
                
            }
        }

        /// <summary>
        /// Writes the nine fields in the order LoadLicenseFile reads them, one per line. Dates are
        /// saved as short date strings, so after a reload UseDate is midnight of that day, which
        /// keeps blackListCheck from firing later the same day. Write errors are swallowed.
        /// </summary>
        private void UpdateLicenseFile()
        {
            try
            {
                string st = CryptographyHelper.GetCryptedText(licFile.InstallationDate.ToShortDateString(), true) + Environment.NewLine;
                st += CryptographyHelper.GetCryptedText(licFile.UseDate.ToShortDateString(), true) + Environment.NewLine;
                st += CryptographyHelper.GetCryptedText(licFile.IsFirstTime.ToString(), true) + Environment.NewLine;
                st += CryptographyHelper.GetCryptedText(licFile.IsExpired.ToString(), true) + Environment.NewLine;
                st += CryptographyHelper.GetCryptedText(licFile.IsUnauthotizedDateChange.ToString(), true) + Environment.NewLine;
                st += CryptographyHelper.GetCryptedText(licFile.ProductKey, true) + Environment.NewLine;
                st += CryptographyHelper.GetCryptedText(licFile.DaysAllowed.ToString(), true) + Environment.NewLine;
                st += CryptographyHelper.GetCryptedText(licFile.AllowedUsers.ToString(), true) + Environment.NewLine;
                st += CryptographyHelper.GetCryptedText(((int)licFile.State).ToString(), true) + Environment.NewLine;
                File.WriteAllText(licFilePath, st);
            }
            catch (Exception ex) //file missing or something
            {
            }
        }

        /// <summary>
        /// Takes the MacAddress of the first adapter configuration with IPEnabled true and strips
        /// the colons, for example "00:1A:2B:3C:4D:5E" becomes "001A2B3C4D5E"; it returns an empty
        /// string if none qualifies.
        /// </summary>
        private string GetMACAddress()
        {
            ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
            ManagementObjectCollection moc = mc.GetInstances();
            string MACAddress = string.Empty;
            foreach (ManagementObject mo in moc)
            {
                if (MACAddress == string.Empty)
                {
                    if ((bool)mo["IPEnabled"] == true) MACAddress = mo["MacAddress"].ToString();
                }
                // Each management object is disposed inside the loop, including those after the
                // match.
                mo.Dispose();
            }
            MACAddress = MACAddress.Replace(":", "");

            return MACAddress;
        }

        public ProductState Activation()
        {
            try
            {

                LoadLicenseFile();
                // trialDays mirrors the loaded allowance before any check uses it.
                trialDays = licFile.DaysAllowed;

                HDSerialNo = GetHDIdentifier();

                // A deactivated license returns at once without contacting the service or
                // prompting; ActivateDeactivatedLicense is the path back.
                if (licFile.State == ProductState.Deactivated)
                    return ProductState.Deactivated;

                // All three checks run up front and their results are reused below; checkTimeLimit
                // may set IsExpired on licFile as a side effect.
                bool workFlow1a = checkProductKey();
                bool workFlow1c = checkTimeLimit();
                bool workFlow1b_valid = blackListCheck();


                // A failed key check, such as a service call that throws, is overridden when the
                // saved state is already Activated, so an activated install still passes the first
                // test.
                if (!workFlow1a)
                {
                    if (licFile.State == ProductState.Activated)
                        workFlow1a = true;
                }

                //IDEAL CASE
                if (workFlow1a && workFlow1c == true && !workFlow1b_valid)
                {
                    // Reached only when the key is accepted, the time limit holds and no rollback
                    // is seen; it refreshes UseDate and the user count, saves, and returns
                    // Activated.
                    licFile.UseDate = System.DateTime.Now;
                    licFile.AllowedUsers = GetAllowedNoOfUsers();
                    licFile.State = ProductState.Activated;
                    UpdateLicenseFile();
                    return ProductState.Activated;
                }

                // Repeats the rollback test; nothing in between changes UseDate or the registry,
                // so it normally matches workFlow1b_valid.
                bool blackListBool = blackListCheck();
                if (!blackListBool)
                {

                    string workFlow2 = checkfirstDate();


                    // Branches are tried in order: first run, then rollback, then expiry, then a
                    // reminder for a still-valid trial.
                    if (workFlow2 == "First")
                    {
                        DialogResult dialogResult = MessageBox.Show("Your product is not activated! Would you Like to Activate it now!", "Product key", MessageBoxButtons.YesNo, MessageBoxIcon.Information);
                        if (dialogResult == DialogResult.Yes)
                        {
                            dlgProductKey frm = new dlgProductKey(licFile.ProductKey, HDSerialNo);
                            DialogResult ret = frm.ShowDialog();
                            if (ret == DialogResult.OK)
                            {
                                // A new activation from first run or expiry restarts the period
                                // from now with the dialog's key, user count and time limit.
                                SetLicenseFile(frm.ProductKey, frm.AllowedUsers, frm.TimeLimit, System.DateTime.Now);
                                return ProductState.Activated;
                            }
                            else
                            {
                                // Cancelling the dialog saves state but leaves IsFirstTime set, so
                                // the first-run prompt returns next start.
                                UpdateLicenseFile();
                                return ProductState.TrialVersion;
                            }
                        }
                        else
                        {
                            // Declining the question clears IsFirstTime, so later starts go to the
                            // expiry or reminder branches instead.
                            licFile.IsFirstTime = false;
                            UpdateLicenseFile();
                            return ProductState.TrialVersion;
                        }
                    }
                    else if (workFlow1b_valid)
                    {
                        // The tamper flag is saved before asking, and only SetLicenseFile clears
                        // it.
                        licFile.IsUnauthotizedDateChange = true;
                        UpdateLicenseFile();

                        DialogResult dialogResult = MessageBox.Show("Application can't be loaded, System Date has been changed! Without activation it can't run! Would you like to Activate it now?", "Unauthorize Access", MessageBoxButtons.YesNo, MessageBoxIcon.Error);
                        if (dialogResult == DialogResult.Yes)
                        {
                            dlgProductKey frm = new dlgProductKey(licFile.ProductKey, HDSerialNo);
                            DialogResult ret = frm.ShowDialog();
                            if (ret == DialogResult.OK)
                            {
                                // Activating after a rollback keeps the original install date
                                // instead of restarting from now.
                                SetLicenseFile(frm.ProductKey, frm.AllowedUsers, frm.TimeLimit, licFile.InstallationDate);
                                return ProductState.Activated;
                            }
                            else
                            {
                                return ProductState.UnauthorizeAccess;
                            }
                        }
                        else
                        {
                            return ProductState.UnauthorizeAccess;
                        }
                    }
                    else if (!workFlow1c)
                    {
                        DialogResult dialogResult = MessageBox.Show("Your product license is now expired! Would you Like to Activate it now!", "Product key", MessageBoxButtons.YesNo, MessageBoxIcon.Information);
                        if (dialogResult == DialogResult.Yes)
                        {
                            dlgProductKey frm = new dlgProductKey(licFile.ProductKey, HDSerialNo);
                            DialogResult ret = frm.ShowDialog();
                            if (ret == DialogResult.OK)
                            {
                                SetLicenseFile(frm.ProductKey, frm.AllowedUsers, frm.TimeLimit, System.DateTime.Now);
                                return ProductState.Activated;
                            }
                            else
                            {
                                // Saving the expired flag makes checkTimeLimit fail immediately on
                                // later runs.
                                licFile.IsExpired = true;
                                UpdateLicenseFile();
                                return ProductState.Expired;
                            }
                        }
                        else
                        {
                            licFile.IsExpired = true;
                            UpdateLicenseFile();
                            return ProductState.Expired;
                        }
                    }
                    else
                    {
                        // The count comes from GetRemainingDays, for example 4 for a 14-day
                        // allowance installed ten days ago.
                        DialogResult dialogResult = MessageBox.Show("You are using Trial Version with only " +
                            GetRemainingDays().ToString() + " days left. Would you Like to Activate it now!",
                            "Product key", MessageBoxButtons.YesNo, MessageBoxIcon.Information);
                        if (dialogResult == DialogResult.Yes)
                        {
                            dlgProductKey frm = new dlgProductKey(licFile.ProductKey, HDSerialNo);
                            DialogResult ret = frm.ShowDialog();

                            if (ret == DialogResult.OK)
                            {
                                SetLicenseFile(frm.ProductKey, frm.AllowedUsers, frm.TimeLimit, System.DateTime.Now);
                                return ProductState.Activated;
                            }
                            else
                                return ProductState.TrialVersion;
                        }
                        else
                            return ProductState.TrialVersion;
                    }

                }
                else
                {
                    //User date has been change
                    DialogResult dialogResult = MessageBox.Show("Application can't be loaded, System Date has been changed! Without activation it can't run! Would you like to Activate it now?", "Terminate Error-01", MessageBoxButtons.YesNo, MessageBoxIcon.Error);
                    // Same prompt as the earlier rollback branch, but the tamper flag is not
                    // written first.
                    if (dialogResult == DialogResult.Yes)
                    {
                        dlgProductKey frm = new dlgProductKey(licFile.ProductKey, HDSerialNo);
                        DialogResult ret = frm.ShowDialog();

                        if (ret == DialogResult.OK)
                        {
                            // As in the other rollback branch, the original install date is kept.
                            SetLicenseFile(frm.ProductKey, frm.AllowedUsers, frm.TimeLimit, licFile.InstallationDate);
                            return ProductState.Activated;
                        }
                        else
                        {
                            return ProductState.UnauthorizeAccess;
                        }
                    }
                    else
                    {
                        return ProductState.UnauthorizeAccess;
                    }
                }


            }
            catch (Exception ex)
            {
            }
            finally
            {

            }
            // Reached only when an exception escapes the body above, because every path inside it
            // returns; such a failure is reported as Expired.
            return ProductState.Expired;
        }

        /// <summary>
        /// Asks the service to release the key for this disk serial, then marks the state
        /// Deactivated, saves, and returns the reply parsed as an integer. Because state is saved
        /// before parsing, a non-numeric reply still leaves the license deactivated while returning
        /// 0; only a failed service call leaves local state unchanged.
        /// </summary>
        public int Deactivate()
        {
            ActivationService activationService = new ActivationService();
            activationService.Url = ActivationServiceUrl;
            try
            {
                string ret = activationService.Deactivate(licFile.ProductKey.ToString(), GetHDIdentifier());

                licFile.State = ProductState.Deactivated;
                UpdateLicenseFile();
                return int.Parse(ret);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return 0;
            }
        }

        /// <summary>
        /// Drives the product-key dialog without showing it: it fills the key box, calls the button
        /// handler directly and then reads isValid. On success licFile takes the dialog's values
        /// and keeps the original install date; licFile must already be loaded.
        /// </summary>
        public ProductState ActivateDeactivatedLicense(string key)
        {
            dlgProductKey frm = new dlgProductKey(key, GetHDIdentifier());

            frm.txtProductKey.Text = key;
            frm.button1_Click(null, null);
            if (frm.isValid)
            {
                licFile.State = ProductState.Activated;
                SetLicenseFile(frm.ProductKey, frm.AllowedUsers, frm.TimeLimit, licFile.InstallationDate);
                return ProductState.Activated;
            }
            else
                return ProductState.Deactivated;
        }

        /// <summary>
        /// Clears the expired, first-time and tamper flags, sets Activated and saves at once;
        /// installDate decides where the new time limit is counted from.
        /// </summary>
        private void SetLicenseFile(string key, int allowedUsers, int timeLimit, DateTime installDate)
        {
            licFile.ProductKey = key;
            licFile.IsExpired = false;
            licFile.IsFirstTime = false;
            licFile.AllowedUsers = allowedUsers;
            licFile.DaysAllowed = timeLimit;
            licFile.IsUnauthotizedDateChange = false;
            licFile.InstallationDate = installDate;
            licFile.State = ProductState.Activated;
            UpdateLicenseFile();
        }

        /// <summary>
        /// Returns the trimmed SerialNumber of the first Win32_PhysicalMedia instance that has one,
        /// or an empty string if none does.
        /// </summary>
        public String GetHDIdentifier()
        {
            string WmiClassName = "Win32_PhysicalMedia";
            string WmiPropertyToUse = "SerialNumber";
            string result = "";
            ManagementClass mc = new ManagementClass(WmiClassName);
            ManagementObjectCollection moc = mc.GetInstances();
            foreach (ManagementObject mo in moc)
            {
                if (result == "")
                {
                    try
                    {
                        // An instance with no serial throws on ToString; the empty catch skips it
                        // and the loop tries the next one, while success breaks out at once.
                        result = mo[WmiPropertyToUse].ToString().Trim();
                        break;
                    }
                    catch { }
                }
            }
            return result;
        }
    }
}

/*
 * Keeps one static record of this app installation. On first read it is loaded through the client.
 * InitInstallation, on a background task, creates the record when none exists and fills in account
 * IDs. It also updates version and OS when they change, and sends it to the server when anything
 * changed.
 */
using System;
using Common;
using Model;
using MobileDAL;
using System.Threading.Tasks;

namespace ViewModel
{
    public class InstallationVM:BaseViewModel
    {
        private static Installation _installation;

        public static Installation Installation { 
            get { 
                if (_installation == null)
                {
                    // Loaded once; while the client returns null, each read tries again.
                    _installation = new EvdeLixClient().GetInstallation();
                }
                return _installation; 
            } 
        }

        public static int InstallationID
        {
            get
            {
                if (Installation != null)
                {
                    return Installation.ID;
                }
                // int.MinValue means no installation record is available.
                return int.MinValue;
            }
        }

        public static void InitInstallation(string deviceID = "",  long space = -1)
        {
            // The catch sees only exceptions raised while starting the task. Ones thrown inside
            // the lambda stay in the returned Task, which is not awaited.
            try
            {
                Task.Run(() => {

                    bool shouldWrite = false;
                    // Reading Installation first tries to load the record, so a new one is built
                    // only when the client has none.
                    if (Installation == null)
                    {
                        try 
                        {
                            SQLiteDAC.DeletePrivateTransactions();

                        } catch { }

                        // An empty ID is replaced by UTC ticks plus a GUID, which keeps it unique
                        // per device.
                        if (deviceID == "")
                        {
                            deviceID = DateTime.UtcNow.Ticks.ToString()+"_"+Guid.NewGuid().ToString();
                        }
                        _installation = new Installation();
                        _installation.DeviceID = deviceID.Trim();
                        _installation.OSVersion = OSVersion;
                        _installation.Model = Model.Trim();
                        _installation.LanguageID =(int)DeviceUserLanguage;
                        _installation.DeviceCountry = DeviceUserCountry;
                        _installation.Version = Settings.Version;
                        _installation.PlatformID = (int)Settings.Platform;
                        _installation.AvailableSpace = space;
                        shouldWrite = true;
                    }
                    // An ID of int.MinValue means the record has not been stored yet, so it is
                    // written.
                    if (InstallationVM.Installation.ID == int.MinValue){
                        shouldWrite = true;
                    }

                    if (InstallationVM.Installation.AccountID < 1)
                    {
                        // Fills school, private-account and partner IDs. A write follows only if
                        // the record then reports a positive AccountID.
                        GetAccountID();
                        if (InstallationVM.Installation.AccountID > 0)
                        {
                            shouldWrite = true;
                        }
                    }

                    if (_installation.Version != Settings.Version)
                    {
                        _installation.Version = Settings.Version;
                        shouldWrite = true;
                    }

                    if (_installation.OSVersion != OSVersion)
                    {
                        _installation.OSVersion = OSVersion;
                        shouldWrite = true;
                    }

                    if (shouldWrite)
                    {
                       
                        // The client's returned object replaces the local one, so a stored
                        // record's ID is picked up.
                        _installation = new EvdeLixClient().WriteInstallation(_installation);

                    }
                });

            }
            catch (Exception exc)
            {
                LogMessage("InitInstallation exc: " + exc.Message,LogVerbosity.Exception);
            }
        }

        /// <summary>
        /// Works on _installation, so it must be non-null. InitInstallation makes sure of that
        /// before calling. A school account sets SchoolID; otherwise a positive private account ID
        /// is used. PartnerID is set separately in either case.
        /// </summary>
        private static void GetAccountID()
        {
            if (IsSchoolAccount)
            {
                _installation.SchoolID = CurrentSchool.ID;
            }
            else if(CurrentUser != null && CurrentUser.PrivateAccountID >0){
                _installation.PrivateAccountID = CurrentUser.PrivateAccountID;
            }

            if (CurrentUser != null && CurrentUser.PartnerID > 0)
            {
                _installation.PartnerID = CurrentUser.PartnerID;
            }
        }
    }
}

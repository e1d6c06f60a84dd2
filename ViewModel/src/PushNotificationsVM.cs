/*
 * Keeps the device's push-notification token in a static cache that EvdeLixClient backs with
 * storage, and registers the token with the server for the current user. SetToken replaces the
 * stored token when the trimmed value changes, keeps the previous value as OldToken, and then
 * calls CheckToken. CheckToken fills in account, language and time-zone details. It then sends the
 * token on a background thread when the token is unregistered or has no previous value, or when
 * the offset has moved, and it caches the server's reply. The last two methods convert a
 * PushNotificationMessage to JSON with quotes swapped for a marker, and back again.
 */
using System;
using Model;
using Newtonsoft.Json;
using Common;
using System.Threading;
using MobileDAL;

namespace ViewModel
{
    public class PushNotificationsVM : BaseViewModel
    {
        /// <summary>
        /// Loaded lazily by the DeviceToken getter; set to null when a write fails, so the next
        /// read loads it from storage again.
        /// </summary>
        static DeviceToken _deviceToken;

        public static void SetToken(string token)
        {
            // Both sides are trimmed before comparing, so a difference only in surrounding
            // whitespace does not count as a new token; a null token throws here.
            token = token.Trim();
            if (DeviceToken.Token.Trim() != token)
            {
                var newDT = new DeviceToken
                {
                    ID = DeviceToken.ID,
                    Token = token.Trim(),
                    OldToken = DeviceToken.Token.Trim()
                };
                // AccountID is set here only for a user with a positive ID, and the institution is
                // preferred over the private account; otherwise CheckToken fills it later.
                if (CurrentUser != null && CurrentUser.ID > 0)
                {
                    newDT.AccountID = (CurrentUser.InstitutionID > 0 ? CurrentUser.InstitutionID : CurrentUser.PrivateAccountID);
                }
                // Assigning through the property writes to storage, and the cache is cleared if
                // the write fails.
                DeviceToken = newDT;
            }

            CheckToken();
        }

        public static void CheckToken()
        {
            // With no user there is nothing to register, so the stored token is left as it is.
            if (CurrentUser == null)
                return;

            try
            {
                // The account is filled only when it is missing, and IsSchool is set only in that
                // case.
                if (DeviceToken.AccountID < 1)
                {
                    if (CurrentUser.InstitutionID > 0)
                    {
                        DeviceToken.AccountID = CurrentUser.InstitutionID;
                        DeviceToken.IsSchool = true;
                    }
                    else
                    {
                        DeviceToken.AccountID = CurrentUser.PrivateAccountID;
                        DeviceToken.IsSchool = false;
                    }
                }

                DeviceToken.IsEnabled = true;
                DeviceToken.DeviceLanguageID = (int)DeviceUserLanguage;
                DeviceToken.InstructionLanguageID = CurrentInstructionLanguageID;
                DateTime timeUtc = DateTime.UtcNow;
                DateTime timeLocal = DateTime.Now;
                bool bTimeOffsetChanged = false;
                int diffMinutes = 0;
                try
                {
                    // Local time minus UTC, in whole minutes; for example, UTC+2 gives 120.
                    diffMinutes = (int)Math.Round((timeLocal - timeUtc).TotalMinutes, 0);
                    // int.MinValue marks an offset that was never recorded. Otherwise, only drift
                    // of more than five minutes counts as a change: a stored 60 against a current
                    // 120 differs by 60 and triggers a resend.
                    if (DeviceToken.TimezoneOffsetMinutes == int.MinValue)
                    {
                        bTimeOffsetChanged = true;
                    }
                    else if (Math.Abs(DeviceToken.TimezoneOffsetMinutes - diffMinutes) > 5)
                    {
                        bTimeOffsetChanged = true;
                    }
                }
                catch (Exception ex)
                {
                    LogMessage("timeDiff exc: " + ex.Message, LogVerbosity.Error);
                }


                // Sends when the token has no server ID yet, has an empty OldToken, or the offset
                // changed, but only if an account and a non-empty token exist.
                if (((DeviceToken.ID == int.MinValue
                    || DeviceToken.OldToken.Trim() == "")
                    || bTimeOffsetChanged) && DeviceToken.AccountID > 0 && DeviceToken.Token != "")
                {
                    if (bTimeOffsetChanged)
                    {
                        DeviceToken.TimezoneOffsetMinutes = diffMinutes;
                    }
                    // The request runs on a new thread so the caller is not blocked. That thread
                    // replaces the cached token with the reply only when the reply has a positive
                    // ID.
                    new Thread(() =>
                    {
                        var ret = new EvdeLixClient().SendDeviceToken(DeviceToken, (BelveDexUser)CurrentUser);

                        if (ret != null && ret.ID > 0)
                        {
                            DeviceToken = ret;
                        }
                    }).Start();
                }
            }
            catch (Exception ex1)
            {
            }
        }

        public static DeviceToken DeviceToken
        {
            get
            {
                if (_deviceToken == null)
                {
                    _deviceToken = EvdeLixClient.GetDeviceToken();
                }
                return _deviceToken;
            }
            set
            {
                // The in-memory value follows storage: it is kept only if the write succeeds.
                if (EvdeLixClient.WriteDeviceToken(value))
                {
                    _deviceToken = value;
                }
                else
                {
                    _deviceToken = null;
                }
            }
        }

        public static string SerializePushNotificationMessage(PushNotificationMessage pnm)
        {
            try
            {
                // Every double quote becomes the two-character marker.
                // DeserializePushNotificationMessage turns every marker back into a quote,
                // including any that the original text already contained.
                return JsonConvert.SerializeObject(pnm).Replace("\"", "§#");
            }
            catch (Exception ex)
            {
                LogWriter.LogMessage("SerializePushNotificationMessage err: " + ex.Message, LogVerbosity.Error);
                // Returns an empty string on failure, not null.
                return "";
            }
        }

        public static PushNotificationMessage DeserializePushNotificationMessage(string json)
        {
            try
            {
                json = json.Replace("§#", "\"");
                return JsonConvert.DeserializeObject<PushNotificationMessage>(json);
            }
            catch (Exception ex)
            {
                LogWriter.LogMessage("PushNotificationMessage err: " + ex.Message, LogVerbosity.Error);
                // Returns null on bad input, including a null json, since its Replace call throws
                // into this catch.
                return null;
            }

        }
    }
}

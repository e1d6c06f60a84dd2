/*
 * Supplies message texts and culture-name conversions for the web side of the application.
 * GetDictionary parses the embedded JSON string into a category-to-number-to-text map on every
 * call, keeps the result in a static field and returns it. The language-id methods get the culture
 * name from LocalizationHelperWebStatic, and the two title helpers then cut that name at its first
 * hyphen and change its case. Apart from that one static field, the methods share no state and
 * need no particular call order.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using Enums = Common.Enums;
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;

namespace Common
{
    public static partial class LocalizationHelperWeb
    {
        /// <summary>
        /// Holds the table from the most recent GetDictionary call. Each call replaces it with a
        /// newly parsed instance, so the field and the value just returned are the same object
        /// until the next call. Because the field is static, every caller in the process shares
        /// this one reference.
        /// </summary>
        private static Dictionary<string, Dictionary<int, string>> _localDict;

        /// <summary>
        /// The whole table sits under one category, "errors", keyed by message number as a JSON
        /// string. Some texts hold {0} or {1} placeholders meant for string.Format, so callers must
        /// pass matching arguments. Several numbers occur more than once in the literal: 300, 302,
        /// 601, 900 and 951. Newtonsoft assigns dictionary entries by key, so the later text for a
        /// repeated number replaces the earlier one. For example, "900" ends up as the later
        /// "Password length" entry, not the first one. When you edit the table, check for an
        /// existing key further along, because that later entry decides what callers see.
        /// </summary>
        private static string jsondict = @"{""errors"":{""1"":""Please provide all data."",""2"":""There is no data to be stored."",""171"":""Invalid key"",""10"":""An unexpected error occured."",""69"":""Username and/or password incorrect. Please check your username and password and try again."",""269"":""No Access for role."",""3"":""The following data is missing: {0}. Please correct the data and try again."",""172"":""Backup operation cannot be completed until all offline registrations have been completed"",""73"":""Invalid startdate"",""576"":""Invalid date format"",""173"":""Validation failure"",""174"":""Full sync operation cannot be completed until all offline registrations have been completed"",""822"":""User access oxe"",""808"":""API is working"",""160"":""Email Address Changed"",""4"":""This username is already taken. Please choose another username to proceed."",""823"":""Username not found"",""848"":""Device count exceeded"",""821"":""User found  but registration not verified"",""849"":""OTP is expired"",""63"":""Terms and Conditions are not updated in DB."",""850"":""User updated successfully"",""856"":""Pending request present"",""857"":""Updation rejected."",""861"":""Data got cloned successfully"",""864"":""User location updated then access provider role to child user then success "",""883"":""Erp Code cannot be changed, Please start using the mobile number for authentication for seamless access"",""900"":""Account is not active, please contact helpdesk"",""905"":""No action required, Sync config is already updated to latest settings"",""906"":""User has related data, user cannot be removed"",""907"":""Error adding the email log to the DB"",""909"":""The MAC address does not exists"",""920"":""Activation limit exceeded,Contact your partner to access the OxyHealth service "",""930"":""Cannot add the same device in pending request more than once"",""932"":""Logger address is invalid"",""936"":""Error renewing license"",""937"":""Pending request created"",""949"":""User is already approved"",""952"":""User request getting rejected"",""953"":""oxymeter is already in a test process"",""954"":""Please provide all required data to proceed"",""51"":""You have been successfully registered."",""155"":""Unable to fetch the data"",""828"":""All server methods  working"",""910"":""Invalid Oper"",""935"":""User is already pending"",""951"":""User request got Approved,you have been successfully registered"",""201"":""Exception in adding call log entry"",""13"":""User or device has been blocked from use; Please contact the helpdesk for more information."",""16"":""The system is currently in 'read-only' mode. For more information, please contact the helpdesk."",""809"":""Sync paused state:{0}"",""876"":""Vehicle list is null"",""887"":""Record already present"",""891"":""Enhanced privacy setting is not updated in Network mode. Please connect to  network and update this setting again"",""896"":""No visits found to be uploaded"",""897"":""The app is not up to date. Please update app to solve this issue"",""75"":""Successfully registered. Please contact your administrator to activate your account."",""908"":""Method should not be null"",""911"":""No records for the mention time period"",""912"":""Device has been cloned successfully"",""921"":""Activation limit error!AccessProvider cannot be null"",""951"":""User request got Approved,you have been successfully registered"",""5"":""User name already registered"",""6"":""Unable to activate this device because the user has been deleted"",""7"":""Failed to register. Please try again later; If this problem continues, please contact your site administrator."",""11"":""Logged in successfully"",""14"":""Authentication expired; You will be logged out now. Please log back in and try again."",""15"":""Please activate the pulse oximeter before syncing"",""18"":""Please Sync only one pulse oximeter to the OxyHealth system at a time"",""20"":""You are currently uploading leftover data from previous sessions. This may take a few minutes."",""21"":""No consented patient records found to sync."",""22"":""Sync failed. No new data available."",""31"":""SD card error. Please take readings at least once every 30 minutes"",""32"":""No O2 or PR measurements found."",""33"":""Sync completed. The uploaded file is being analyzed."",""34"":""Full sync completed. Please reset if you are resyncing a pulse oximeter."",""35"":""Full sync completed. The uploaded file is being analyzed."",""36"":""Backup operation canceled."",""37"":""Backup operation completed. This pulse oximeter can now sync directly with any logger."",""38"":""Backup operation completed. The uploaded file is being analyzed."",""39"":""The prescribed device is not available in the system."",""40"":""User has been created successfully."",""41"":""User has been updated."",""42"":""User has been deleted."",""43"":""Your data has been received."",""44"":""Operation completed successfully."",""45"":""Device has been updated."",""46"":""Device has been deleted."",""47"":""Hospital has been created."",""48"":""Hospital has been updated."",""49"":""Hospital has been deleted."",""50"":""Pulse oximeter sync operations are not allowed for your user account. Please log in using a different account or contact your administrator."",""52"":""Failed to register. Please try again later; If this problem continues, please contact your site administrator."",""54"":""All active featured patient readings have been updated."",""55"":""Email sent."",""56"":""Emails sent."",""57"":""Profile has been updated."",""58"":""Registration confirmation has been emailed to the new user. Please advise them to check their inbox and/or spam folder."",""60"":""Offline registrations completed!"",""61"":""A temporary user has been assigned to this device. Your offline registrations are being archived and will be automatically restored once all offline registrations have been completed."",""62"":""You do not have privileges to synchronise any pulse oximeter device."",""64"":""Successfully joined the HealthQuest study."",""66"":""Please try again. You have {0} attempts left before your account becomes locked."",""67"":""Request submitted. A confirmation email has been sent to {0}."",""70"":""Type does not match"",""71"":""The provided timestamps do not appear to be valid. This may be caused by an inaccurate device clock. Please ensure that the device clock is updated and correct, then disconnect and reconnect the device in order to try syncing again."",""74"":""Invalid Importance Level"",""80"":""Downloading latest firmware."",""81"":""Firmware installation complete."",""500"":""Explosions.NET.Oxy:"",""501"":""Reset operation is required. Please perform a 'Reset Data' operation, then sync again."",""550"":""File not found. Please check file path and name."",""560"":""Should not be blank"",""561"":""There was an unexpected problem connecting to the database. Please try again later."",""562"":""Network offline error."",""563"":""Processing file. Please do not remove device."",""200"":""ExitSuite Log:"",""600"":""Explosions.NET.Oxy: "",""601"":""Reference range is improperly configured. Available ranges are [{0}] (per data row), currently configured to {1} (all ranges) - please contact your site administrator for assistance."",""900"":""Password length should be between 6-12"",""805"":""Pairing failed"",""806"":""Timeout. No devices found."",""807"":""Invalid Device Status"",""810"":""Wrong Erp Code"",""811"":""The activation server is not verified, contact your support person before using mobile of water bottle message "",""812"":""App code for other provider's service"",""813"":""App code for other provider's service"",""814"":""Configuration not valid"",""815"":""You do not have permission to upload using this device"",""816"":""Device already in use"",""817"":""The device is not registered"",""818"":""Model code does not exist in server"",""819"":""Device not verified"",""820"":""Device responded with unexpected service status!"",""824"":""Already in Pro. Please download the data from cad30 and re sync from upadted logger app or else from same phone and logger via cad 310"",""825"":""File does not exist"",""826"":""Device Context Not Initialized"",""300"":""FileManager:"",""400"":""Explosions.NET.Oxy:"",""302"":""Cannot repair this file as it is a reference (pointer) file to another device. Please check the configured directory against the latest FleetManager FileServer tree and also check 'PulseOxRepairPath'."",""401"":""Distributor already exist can't add duplicated record"",""402"":""Distribution point already exist can't add duplicated record"",""403"":""Pulse oximeter email already taken by another user."",""404"":""Pulse oximeter email already taken by another distrubution point."",""405"":""Pulse oximeter already registered in another distribution point."",""406"":""New changes and data has been saved."",""407"":""Incorrect password,if you continue with incorrect password your account may be locked."",""408"":""Your account has been locked"",""601"":""Failed to decipher the data"",""300"":""FileManager:"",""302"":""Cannot repair this file as it is a reference (pointer) file to another device. Please check the configured directory against the latest FleetManager FileServer tree and also check 'PulseOxRepairPath'."",""303"":""No sync attempts in monitored directory. All OK."",""304"":""New sync attempts detected in monitored directory. Please optimize your Fleet file manager configuration and/or processing throughput."",""305"":""Oxy File Read error"",""350"":""Cannot repair this file as it is a reference (pointer) file to another device. Please check the configured directory against the latest FleetManager FileServer tree and also check.""}}";
        /// <summary>
        /// Returns a map whose single outer key is "errors" and whose inner keys are message
        /// numbers. Newtonsoft turns each JSON property name, such as "171", into the int 171. The
        /// lang argument is never read, so every language gets the same texts. The string is parsed
        /// again on each call, so if a caller edits the returned dictionary, the next call's result
        /// is unaffected, and every call pays the full parsing cost. For example,
        /// GetDictionary(lang)["errors"][3] yields the text with a {0} slot for the missing fields.
        /// </summary>
        public static Dictionary<string, Dictionary<int, string>> GetDictionary(Enums.Language lang)
        {
            // The JSON must remain one object whose values are objects with integer-like keys and
            // string values. An inner key that does not parse as an int, or a value that cannot
            // become a string, makes DeserializeObject throw. This method does not catch that
            // exception.
            _localDict = Newtonsoft.Json.JsonConvert.DeserializeObject<System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<int, string>>>(jsondict);
            return _localDict;
        }

        /// <summary>
        /// Passes the call straight to LocalizationHelperWebStatic. This class adds no validation
        /// or fallback of its own for unknown or malformed culture names.
        /// </summary>
        public static int CultureToLanguageId(string cultureName)
        {
            return LocalizationHelperWebStatic.CultureToLanguageId(cultureName);
        }

        /// <summary>
        /// Passes the call straight through. The culture string comes back unchanged, and the two
        /// helpers below rely on its language part coming before any hyphen.
        /// </summary>
        public static string LanguageIdToCulture(int languageId)
        {
            return LocalizationHelperWebStatic.LanguageIdToCulture(languageId);
        }

        /// <summary>
        /// Takes the part of the culture name before the first hyphen and upper-cases it, so
        /// "en-US" becomes "EN" and "pt-BR" becomes "PT". A name with no hyphen is upper-cased
        /// whole, and an empty name gives an empty string. ToUpper follows the current culture's
        /// casing rules.
        /// </summary>
        public static string LanguageIdToShortTitle(int languageId)
        {
            // The culture name is fetched once per call. Split('-')[0] always exists for a
            // non-null string because Split returns at least one element, but a null name would
            // throw a NullReferenceException at the Split.
            string cultureName = LocalizationHelperWebStatic.LanguageIdToCulture(languageId);
            return cultureName.Split('-')[0].ToUpper();
        }
        /// <summary>
        /// Makes the same cut as LanguageIdToShortTitle but lower-cases it, so "en-US" gives "en".
        /// The result is the language segment of the culture name, not a display name such as
        /// "English".
        /// </summary>
        public static string LanguageIdToLanguageName(int languageId)
        {
            string cultureName = LocalizationHelperWebStatic.LanguageIdToCulture(languageId);
            return cultureName.Split('-')[0].ToLower();
        }
    }
}

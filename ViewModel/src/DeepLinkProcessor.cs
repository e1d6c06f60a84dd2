/*
 * Parses incoming link URLs into a static dictionary keyed by UniLinkVar. Setting ReferralURL
 * stores the link and parses it at once, while reading it returns the link a single time and then
 * clears it. The path marker in the URL selects how its query is read: the partner marker keeps
 * only the code parameter, and the others match each parameter name against the enum names,
 * signing in straight away on code or homeaccess. WakeUp is raised after a successful parse, and
 * GetUniLinkVar, ClearValue and ClearAll read and trim the stored values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Model;
using Common;
using Common.Enums;

namespace ViewModel
{
    public static class DeepLinkProcessor
    {
      
        static string _refURL = "";
        public static event WakeHandler WakeUp;
        public delegate void WakeHandler();

        public static string ReferralURL
        {
            get
            {
                // Read once: a second read returns an empty string until the property is set
                // again.
                var r = _refURL;
                _refURL = "";
                return r;
            }
            set
            {
                _refURL = value;
                // Setting null stores null but leaves the dictionary as it was, because ProcessURL
                // returns at once on null.
                ProcessURL(_refURL);
            }

        }
        public static Dictionary<UniLinkVar, string> UniLinkDict
        {
            get
            {
                // Created lazily, so reads still work after ClearAll.
                if (_uniLinkDict == null)
                {
                    _uniLinkDict = new Dictionary<UniLinkVar, string>();
                }

                return _uniLinkDict;
            }
            set => _uniLinkDict = value;
        }
        static Dictionary<UniLinkVar, string> _uniLinkDict;

        public static string GetUniLinkVar(UniLinkVar key)
        {
            if (!UniLinkDict.ContainsKey(key))
            {
                // A missing key yields an empty string, not null.
                return "";
            }
            else
            {
                return UniLinkDict[key];
            }
        }

        public static void ClearValue(UniLinkVar key)
        {
            try
            {

                if (UniLinkDict.ContainsKey(key))
                {
                    UniLinkDict.Remove(key);
                }
            }
            catch (Exception ex)
            {
                LogWriter.LogMessage("DeeplinkProcesser.ClearValue: " + key.ToString() + " ex: " + ex.Message, LogVerbosity.Low);
            }
        }

        public static void ClearAll()
        {
            // The next access to UniLinkDict creates a new empty dictionary.
            _uniLinkDict = null;
        }

        static void ProcessURL(string url)
        {
            if (url == null) { return; }
            // Each processed URL replaces all earlier values, even when the URL has no recognised
            // marker and the dictionary stays empty.
            _uniLinkDict = new Dictionary<UniLinkVar, string>();
            try
            {
                bool partnerMode = false;
                string[] urlPart = new string[2];
                // Matching splits the lower-cased URL, so the stored values are lower case too;
                // "...?Code=AbC" stores "abc", and the sign-in call then upper-cases it to "ABC".
                if (url.ToLower().Contains("/mobile.aspx?"))
                    urlPart = url.ToLower().Split(new string[] { "/mobile.aspx?" }, StringSplitOptions.None);
                else if (url.ToLower().Contains("/mobile/?"))
                    urlPart = url.ToLower().Split(new string[] { "/mobile/?" }, StringSplitOptions.None);
                else if (url.ToLower().Contains("/ixnofen/?"))
                {
                    urlPart = url.ToLower().Split(new string[] { "/ixnofen/?" }, StringSplitOptions.None);
                    partnerMode = true;
                }
                else { return; }

                if (urlPart.Length < 2) { return; }

                // Only the text between the first and any second marker is parsed.
                string[] uniVars = urlPart[1].Split('&');

                for (int i = 0, len = uniVars.Length; i < len; ++i)
                {
                    // Items without exactly one '=', such as "flag" or "a=b=c", are skipped.
                    string[] nameAndValue = uniVars[i].Split('=');
                    
                    if (nameAndValue.Length == 2)
                    {
                        string uniVarName = nameAndValue[0].ToLower().Trim();
                        
                         if (partnerMode)
                        { 
                            // Partner links keep only the code parameter and store it as
                            // Ixnofen_code; nothing here signs anyone in.
                            if (uniVarName == "code")
                            {
                                // A second code parameter in the same partner link makes Add
                                // throw; the outer catch logs it, parsing stops and WakeUp is not
                                // raised.
                                UniLinkDict.Add( UniLinkVar.Ixnofen_code, 
                                                 nameAndValue[1].Trim());
                            }
                        }
                        else
                        { 
                            foreach (object value in Enum.GetValues(typeof(UniLinkVar)))
                            {

                                // The enum name is compared in lower case, and a repeated
                                // parameter overwrites the earlier value.
                                if (value.ToString().ToLower().Trim() == uniVarName)
                                {

                                    if (UniLinkDict.ContainsKey((UniLinkVar)value) == false)
                                    {
                                        UniLinkDict.Add((UniLinkVar)value, nameAndValue[1].Trim());
                                    }
                                    else
                                    {
                                        UniLinkDict[(UniLinkVar)value] = nameAndValue[1].Trim();
                                    }
                                        try
                                    {
                                        if ((UniLinkVar)value == UniLinkVar.code || (UniLinkVar)value == UniLinkVar.homeaccess)
                                        {
                                            // A code (or the home-access link's homeaccess)
                                            // parameter signs in straight away using the
                                            // upper-cased code, and the out result is not used; a
                                            // failure is logged and the loop goes on.
                                            HomeAccessViewModel.SignIn(nameAndValue[1].Trim().ToUpper(), out var s);
                                        }
                                    }
                                    catch (Exception ee)
                                    {
                                        Common.LogWriter.LogMessage(((UniLinkVar)value).ToString());
                                        Common.LogWriter.LogMessage($"exc: {ee.Message}");
                                    }
                                }
                            }
                        }
                    }
                }
                // Raised only when parsing finishes without an exception; the early returns skip
                // it.
                WakeUp?.Invoke();

            }
            catch (Exception ex)
            {
                LogWriter.LogMessage("ProcessURL err: " + ex.Message, LogVerbosity.Low);
            }
        }

        

    }
}

/*
 * Contract for web state: per-session and application-wide key-value access, and clearing the
 * session.
 */
using Newtonsoft.Json;


namespace Common
{
    public interface IWebContext
    {
        void ClearSession();
        /// <summary>
        /// The type argument does not change the object return type, so callers still cast the
        /// result.
        /// </summary>
        object GetFromSession<T>(string key);
        void PutInSession(string key, object value);

        object GetFromApplication(string key);
        void PutInApplication(string key, object value);
    }
}

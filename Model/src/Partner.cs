/*
 * Holds a partner's sign-in settings and builds a sign-in URL. Each Partner instance carries a
 * lazily created reference value that is appended to its SignInURL.
 */
using Newtonsoft.Json;
using Common;

namespace Model
{
    public class Partner : Common.ModelBase, IPartners
    {
        public int ID { get; set; } = int.MinValue;

        public int ParentID { get; set; } = int.MinValue;

        public string PartnerName { get; set; } = "";

        public string Description { get; set; } = "";

        public string SignInURL { get; set; } = "";
        private string _ekidzref = "";
        public bool IsSchool { get; set; }
        public bool IsWebSignIn { get; set; } = false;
        /// <summary>
        /// Created on first read with GetSessionID and cached in _ekidzref, so later reads on the
        /// same instance return the same value.
        /// </summary>
        public string Ekidzref
        {
            get
            {
                if (_ekidzref == "")
                {
                    _ekidzref = Common.UtilityFunctions.GetSessionID();
                }
                return _ekidzref;
            }
        }
        public string SignInURLWithBelvedexRef
        {
            get
            {
                return SignInURL + "&ekidzref=" + Ekidzref;
            }
        }
    }
}

/*
 * Read-only view of a partner's subscription plan with active and maximum counts. Each property
 * only returns a private field that starts at Int32.MinValue or an empty string, and nothing in
 * this class assigns those fields.
 */
using System;

namespace Model.Subscriptions
{
    public class PartnerSubsPartnersSubscriptionsViewState : Common.ModelBase
    {
        int _privsubscriptionplanid = Int32.MinValue;
        public int SubscriptionPlanID { get { return this._privsubscriptionplanid;   } }

        int _privmaxactivecount = Int32.MinValue;
        public int MaxActiveCount { get { return this._privmaxactivecount; } }

        int _privactivecount = Int32.MinValue;
        public int ActiveCount { get { return this._privactivecount; } }

        int _privpartnerid = Int32.MinValue;
        public int PartnerID { get { return this._privpartnerid; } }

        string _privpartnername = "";
        public string PartnerName { get { return this._privpartnername; } }
    }
}

// The belveDex server stand-in: installations, device tokens for notifications and device logs.
using System;
using System.Linq;
using Model;

namespace Server
{
    public static class Misc
    {
        [Open]
        public static Installation WriteInstallation(Installation installation)
        {
            var stored = Store.Installations.FirstOrDefault(i => i.ID == installation.ID || (installation.DeviceID != "" && i.DeviceID == installation.DeviceID));
            installation.ID = stored?.ID ?? Store.NewID();
            installation.CreatedDT = stored?.CreatedDT ?? DateTime.UtcNow;
            Store.Installations.Remove(stored);
            Store.Installations.Add(installation);
            return installation;
        }

        public static DeviceToken SendDeviceToken(DeviceToken token, BelveDexUser user)
        {
            var stored = Store.DeviceTokens.FirstOrDefault(t => t.Token == token.Token || (token.OldToken != "" && t.Token == token.OldToken));
            token.ID = stored?.ID ?? Store.NewID();
            Store.DeviceTokens.Remove(stored);
            Store.DeviceTokens.Add(token);
            return token;
        }

        [Open]
        public static bool SendLog(BelveDexUser user, DeviceLog log, int installationID)
        {
            log.ID = Store.NewID();
            Store.Logs.Add(log);
            return true;
        }
    }
}

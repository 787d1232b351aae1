using System.Collections.Generic;
using _pelriRix._112NotifyWS;

namespace _pelriRix.code.Notify
{
    static class NotifyWebserviceInterface
    {
        /// <summary>
        /// Haalt de notificaties vanaf FromId op voor de locaties.
        /// </summary>
        public static List<PagerMessage> GetNotifications(string ClientId, int FromId, List<NotifyLocation> Locations)
        {
            using (NotifyWS ws = new NotifyWS())
                return new List<PagerMessage>(ws.GetNotifications(ClientId, FromId, Locations.ToArray()));
        }
    }
}

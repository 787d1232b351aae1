/*
 * Polls a notification web service on a background thread for pager messages near the user's
 * enabled locations and keeps the results in a shared observable collection. Start stores the UI
 * dispatcher and launches the worker, and Stop raises the cancel flag and event and then waits for
 * the worker to end. Each pass builds the location filter from Settings.Current and asks for
 * messages after the highest Id held. It adds them on the UI thread through the dispatcher, drops
 * messages older than a day, and then raises OnNewPagerMessage on the worker thread. In this class
 * the collection is changed only on the dispatcher's thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _pelriRix._112NotifyWS;
using System.Threading;
using System.Windows.Threading;
using System.Globalization;
using _pelriRix.logging;
using System.Collections.ObjectModel;

namespace _pelriRix.code.Notify
{
    static class NotifyEngine
    {
        #region Public props/events

        /// <summary>
        /// Must be set before the first poll finds messages. If it is null, the CheckAccess call
        /// throws and the error is logged.
        /// </summary>
        public static Dispatcher MainThreadDispatcher;
        #endregion




        #region Member variables

        /// <summary>
        /// Checked by the worker at the top of each pass. It is never reset, so a Start after Stop
        /// gives a thread that exits at once.
        /// </summary>
        private static bool Cancel = false;
        /// <summary>
        /// Set by Stop together with Cancel, so the worker wakes from its wait between polls.
        /// </summary>
        private static readonly ManualResetEvent CancelEvent = new ManualResetEvent(false);
        /// <summary>
        /// Set by Start. Stop polls IsAlive on it.
        /// </summary>
        private static Thread EngineThread;

        /// <summary>
        /// Notificaties die in het geheugen worden gehouden.
        /// </summary>
        public static ObservableCollection<NotificationMessage> NotificationMessageCollection = new ObservableCollection<NotificationMessage>();


        #endregion

        #region events
        /// <summary>
        /// Carries the raw PagerMessage list from the service, not the converted
        /// NotificationMessage objects.
        /// </summary>
        public class OnNewPagerMessageEventArgs
        {
            private List<PagerMessage> _PagerMessages;

            public List<PagerMessage> PagerMessages
            {
                get
                {
                    return _PagerMessages;
                }
                set
                {
                    _PagerMessages = value;
                }
            }
        }

        /// <summary>
        /// Event wanneer er nieuwe pagermessages zijn opgehaald
        /// </summary>
        public static event OnNewPagerMessageEventHandler OnNewPagerMessage;
        public delegate void OnNewPagerMessageEventHandler(object sender, OnNewPagerMessageEventArgs e);
        #endregion

        #region Methods



        /// <summary>
        /// Faciliteert het starten van de notify engine
        /// </summary>
        /// <param name="mainThreadDispatcher">De dispatcher van de mainthread.</param>
        public static void Start(Dispatcher mainThreadDispatcher)
        {
            Logger.WriteInfoEntry("Notify engine starting...");
            MainThreadDispatcher = mainThreadDispatcher;

            // As a background thread, the worker does not keep the process alive on exit. The
            // nl-NL culture applies only to work done on this thread, not to the dispatcher calls
            // it makes.
            EngineThread = new Thread(ThreadLoop);
            EngineThread.IsBackground = true;
            EngineThread.CurrentCulture = new CultureInfo("nl-NL");
            EngineThread.CurrentUICulture = new CultureInfo("nl-NL");
            // Calling Start again launches a second worker and replaces EngineThread, so Stop
            // would wait only for the newer one.
            EngineThread.Start();
            Logger.WriteInfoEntry("Notify engine started...");
        }
        /// <summary>
        /// Het stoppen van het ophalen van notify berichten.
        /// </summary>
        public static void Stop()
        {
            // Blocks the caller until the loop exits: at once when it waits between polls, else
            // when the poll running now ends. Throws if Start was never called.
            Cancel = true;
            CancelEvent.Set();

            // Checks every 500 ms, so Stop may return up to half a second after the worker has
            // ended.
            while (EngineThread.IsAlive)
                Thread.Sleep(500);
        }

        /// <summary>
        /// De thread loop
        /// </summary>
        private static void ThreadLoop()
        {
            while (!Cancel)
            {
                try
                {
                    #region Maken lijstje met locaties

                    List<NotifyLocation> notifyLocations = new List<NotifyLocation>();
                    foreach (var locSetting in Settings.Current.LocationSettings)
                    {
                        // Locations with a zero latitude or longitude are skipped as unset, and so
                        // are disabled ones. If none remain, the pass makes no request and goes
                        // straight to the wait.
                        if (locSetting.Latitude != 0 && locSetting.Longitude != 0 && locSetting.Enabled)
                        {
                            NotifyLocation notifyLoc = new NotifyLocation();
                            notifyLoc.Longitude = locSetting.Longitude;
                            notifyLoc.Latitude = locSetting.Latitude;
                            notifyLoc.Straal = locSetting.Straal;
                            notifyLoc.Ambulance = locSetting.Ambulance;
                            notifyLoc.Politie = locSetting.Politie;
                            notifyLoc.Brandweer = locSetting.Brandweer;
                            notifyLoc.Overig = locSetting.Overig;
                            notifyLocations.Add(notifyLoc);
                        }
                    }

                    #endregion

                    if (notifyLocations.Count > 0)
                    {
                        #region Ophalen laatste id
                        // With an empty collection the request starts from Id 0. Because old
                        // messages are dropped, the highest Id is taken over what is left, and it
                        // falls back to 0 once everything has been dropped.
                        long fromId = 0;
                        if (NotificationMessageCollection.Count > 0)
                            fromId = (from n in NotificationMessageCollection select n.Id).Max();
                        #endregion

                        #region Ophalen notificaties vanaf laatste id uit de cache

                        // Convert.ToInt32 throws for an Id above int.MaxValue. The outer catch
                        // then logs the error and the pass is retried after the wait.
                        List<PagerMessage> PagerMessages = NotifyWebserviceInterface.GetNotifications(Settings.Current.ClientId, Convert.ToInt32(fromId), notifyLocations);
                        if (PagerMessages.Count > 0)
                        {
                            // The dispatcher call is synchronous, so the messages are already in
                            // the collection when the event fires.
                            AddPagerMessagesToNotificationMessageCollection(PagerMessages);

                            Logger.WriteVerboseEntry("NotifyEngine: Found {0} new pagermessages...", PagerMessages.Count);

                            // Raised on the worker thread with a null sender, so handlers that
                            // touch the UI must marshal the work themselves. An exception from a
                            // handler lands in the catch below.
                            if (OnNewPagerMessage != null)
                                OnNewPagerMessage(null, new OnNewPagerMessageEventArgs() { PagerMessages = PagerMessages });
                        }
                        #endregion
                    }
                }
                catch (Exception ex)
                {
                    // Errors are only logged, and the loop carries on with the next pass.
                    Logger.WriteErrorEntry("Error running notifyengine.", ex);
                }

                Logger.WriteVerboseEntry("NotifyEngine: waiting for 300 seconds...");
                // The poll interval also applies after an error. Stop ends the wait early.
                CancelEvent.WaitOne(TimeSpan.FromSeconds(300));

            }


        }

        /// <summary>
        /// A concrete delegate type is needed to hand this method and its argument to
        /// Dispatcher.Invoke.
        /// </summary>
        private delegate void AddPagerMessagesToNotificationMessageCollectionDelegate(List<PagerMessage> PagerMessages);
        #endregion

        /// <summary>
        /// When called from another thread, the method re-invokes itself on the UI thread and
        /// blocks until that run ends. Errors on either side are logged here and not rethrown.
        /// </summary>
        private static void AddPagerMessagesToNotificationMessageCollection(List<PagerMessage> PagerMessages)
        {
            try
            {
                if (MainThreadDispatcher.CheckAccess())
                {
                    // voeg de messages toe aan de collectie...
                    foreach (PagerMessage pagerMessage in PagerMessages)
                    {
                        // wijzenlijk een nieuwe NotificationMessage genereren
                        NotificationMessageCollection.Add(new NotificationMessage(pagerMessage));
                    }

                    // verwijder de oude bericht die ouder zijn dan een dag
                    var oldMessages = (from m in NotificationMessageCollection where m.TimeStamp <= DateTime.Now.AddDays(-1) select m).ToList();
                    // Messages are removed after the new ones are added, so a received message
                    // stamped more than 24 hours ago is added and then dropped at once. The query
                    // was first copied with ToList, because removing items while it still
                    // enumerates the collection would throw.
                    foreach (NotificationMessage oldMessage in oldMessages)
                        NotificationMessageCollection.Remove(oldMessage);

                }
                else
                {
                    AddPagerMessagesToNotificationMessageCollectionDelegate addPagerMessagesDeleg = new AddPagerMessagesToNotificationMessageCollectionDelegate(AddPagerMessagesToNotificationMessageCollection);

                    // Blocks the worker until the UI thread has run the delegate.
                    MainThreadDispatcher.Invoke(addPagerMessagesDeleg, PagerMessages);
                }
            }
            catch (Exception ex)
            {
                Logger.WriteErrorEntry("Error adding pagermessages to the collection.", ex);
            }


        }
    }
}

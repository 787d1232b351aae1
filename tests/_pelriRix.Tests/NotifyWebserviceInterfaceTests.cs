/*
 * Starts the NotifyService program under mono for each test and gives it a temporary data file of
 * seven messages. It then calls NotifyWebserviceInterface.GetNotifications against it over SOAP.
 * The constructor waits for the service's first console line before any request is made, and
 * Dispose kills the process and deletes the file. The assertions check filtering by Id and by
 * location, ordering by Id, and that each field survives the round trip.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using _pelriRix._112NotifyWS;
using _pelriRix.code.Notify;
using Xunit;

namespace _pelriRix.Tests
{
    /// <summary>
    /// Runs the stand-in service, at the address in App.config, on a data file of this test's own.
    /// </summary>
    public class NotifyWebserviceInterfaceTests : IDisposable
    {
        /// <summary>
        /// The Ids are out of order in the file, so the sorted result shows that the service orders
        /// them; message 7 has no coordinates, so no location can match it.
        /// </summary>
        const string Data = @"<PagerMessages>
  <PagerMessage><Id>1</Id><Dienst>AMB</Dienst><TimeStamp>2026-12-13T14:00:00</TimeStamp><Latitude>52.0907</Latitude><Longitude>5.1214</Longitude></PagerMessage>
  <PagerMessage><Id>4</Id><Dienst>BRA</Dienst><Prio>P 2</Prio><Region>Amsterdam</Region><Straat>Damrak</Straat><HouseNr>1</HouseNr><Message>P 2 Damrak 1</Message><StrippedMessage>Damrak 1</StrippedMessage><TimeStamp>2026-12-13T14:30:00</TimeStamp><Latitude>52.3745</Latitude><Longitude>4.8963</Longitude></PagerMessage>
  <PagerMessage><Id>2</Id><Dienst>AMB</Dienst><TimeStamp>2026-12-13T14:10:00</TimeStamp><Latitude>52.0924</Latitude><Longitude>5.1137</Longitude></PagerMessage>
  <PagerMessage><Id>3</Id><Dienst>BRA</Dienst><TimeStamp>2026-12-13T14:20:00</TimeStamp><Latitude>52.0907</Latitude><Longitude>5.1214</Longitude></PagerMessage>
  <PagerMessage><Id>5</Id><Dienst>POL</Dienst><TimeStamp>2026-12-13T14:40:00</TimeStamp><Latitude>52.3731</Latitude><Longitude>4.8926</Longitude></PagerMessage>
  <PagerMessage><Id>6</Id><Dienst>KNRM</Dienst><TimeStamp>2026-12-13T14:50:00</TimeStamp><Latitude>52.0907</Latitude><Longitude>5.1214</Longitude></PagerMessage>
  <PagerMessage><Id>7</Id><Dienst>AMB</Dienst><TimeStamp>2026-12-13T15:00:00</TimeStamp></PagerMessage>
</PagerMessages>";

        readonly string DataFile = Path.GetTempFileName();
        readonly Process Service;

        public NotifyWebserviceInterfaceTests()
        {
            File.WriteAllText(DataFile, Data);
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "NotifyService.exe");
            // The URL is read from the same appSettings entry that NotifyWS reads, so the service
            // listens where the requests are sent; the paths are quoted in case they contain
            // spaces.
            Service = Process.Start(new ProcessStartInfo("mono", string.Format("\"{0}\" \"{1}\" {2}", exe, DataFile, ConfigurationManager.AppSettings["NotifyWSUrl"]))
                { UseShellExecute = false, RedirectStandardOutput = true });
            // Reading the "Listening on" line blocks until the listener has started, so the first
            // request cannot arrive before it.
            Service.StandardOutput.ReadLine();
        }

        public void Dispose()
        {
            // The service loops forever, so it has to be killed; waiting makes sure the process
            // has ended before its data file is deleted.
            Service.Kill();
            Service.WaitForExit();
            File.Delete(DataFile);
        }

        [Fact]
        public void FetchesTheFittingMessagesAboveFromId()
        {
            List<NotifyLocation> locations = new List<NotifyLocation>
            {
                new NotifyLocation { Latitude = 52.0907, Longitude = 5.1214, Straal = 2, Ambulance = true, Overig = true },
                new NotifyLocation { Latitude = 52.3731, Longitude = 4.8926, Straal = 2, Brandweer = true },
            };

            // With fromId 1, message 1 drops out. Message 2 (AMB) lies about 0.6 km from the first
            // location, which allows ambulances. Message 3 (BRA) lies at the first location, but
            // only the second allows Brandweer, and that one is about 35 km away. Message 4 (BRA)
            // lies about 0.3 km from the second location. Message 5 (POL) fits no location.
            // Message 6 (KNRM) counts as Overig at the first location. Message 7 has no
            // coordinates.
            List<PagerMessage> messages = NotifyWebserviceInterface.GetNotifications("client", 1, locations);

            Assert.Equal(new long[] { 2, 4, 6 }, messages.Select(m => m.Id));
            PagerMessage brand = messages[1];
            Assert.Equal(new object[] { "BRA", "P 2", "Amsterdam", "Damrak", "1", "P 2 Damrak 1", "Damrak 1" },
                new object[] { brand.Dienst, brand.Prio, brand.Region, brand.Straat, brand.HouseNr, brand.Message, brand.StrippedMessage });
            Assert.Equal(new DateTime(2026, 12, 13, 14, 30, 0), brand.TimeStamp);
            Assert.Equal(52.3745, brand.Latitude);
            Assert.Equal(4.8963, brand.Longitude);
            // Message 2 has no Prio element, so the field arrives as null and not as an empty
            // string.
            Assert.Null(messages[0].Prio);

            // No message has an Id above 7, so the call returns an empty list.
            Assert.Empty(NotifyWebserviceInterface.GetNotifications("client", 7, locations));
        }
    }
}

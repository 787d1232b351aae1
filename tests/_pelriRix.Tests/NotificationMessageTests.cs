/*
 * Checks how NotificationMessage turns a PagerMessage into display values. These are the service
 * and priority names, an address built from the parts present, a message cut after 50 characters,
 * a details URL built from the Id, and distances to a WGSLocation. Every case starts from the same
 * Pager builder and changes only the fields it names.
 */
using System;
using _pelriRix._112NotifyWS;
using _pelriRix.code;
using _pelriRix.code.Notify;
using Xunit;

namespace _pelriRix.Tests
{
    public class NotificationMessageTests
    {
        /// <summary>
        /// The optional parameters let each test override one field; the Id, the message texts, the
        /// timestamp and the coordinates stay fixed.
        /// </summary>
        static PagerMessage Pager(string Dienst = "AMB", string Prio = "A1", string Region = "Utrecht", string Straat = "Kerkstraat", string HouseNr = "5")
        {
            return new PagerMessage { Id = 42, Dienst = Dienst, Prio = Prio, Region = Region, Straat = Straat, HouseNr = HouseNr,
                Message = "A1 Kerkstraat 5 Utrecht 123", StrippedMessage = "A1 Kerkstraat 5 Utrecht", TimeStamp = new DateTime(2026, 12, 13, 14, 5, 0),
                Latitude = 52.0907, Longitude = 5.1214 };
        }

        [Fact]
        public void PagerMessageBecomesNotification()
        {
            NotificationMessage m = new NotificationMessage(Pager());

            Assert.Equal(42, m.Id);
            // AMB with A1 gives the service name followed by the priority in brackets.
            Assert.Equal("Ambulance (Spoed)", m.DienstEnPrio);
            Assert.Equal("Utrecht, Kerkstraat 5", m.Adres);
            Assert.Equal("A1 Kerkstraat 5 Utrecht 123", m.OriginalMessage);
            Assert.Equal("A1 Kerkstraat 5 Utrecht", m.StrippedMessageShortened);
            Assert.Equal(new DateTime(2026, 12, 13, 14, 5, 0), m.TimeStamp);
            // The URL ends in the message Id, 42 here.
            Assert.Equal("http://www.alerts-portal.example/alerts/details.aspx?pme=42", m.Url);
            Assert.Equal(52.0907, m.Latitude);
            Assert.Equal(5.1214, m.Longitude);
        }

        /// <summary>
        /// A code outside AMB, BRA and POL, such as KNRM, is passed through unchanged as the
        /// service name.
        /// </summary>
        [Theory]
        [InlineData("AMB", "Ambulance")]
        [InlineData("BRA", "Brandweer")]
        [InlineData("POL", "Politie")]
        [InlineData("KNRM", "KNRM")]
        public void DienstNamesTheService(string Dienst, string Hulpdienst)
        {
            Assert.Equal(Hulpdienst, new NotificationMessage(Pager(Dienst: Dienst)).Hulpdienst);
        }

        /// <summary>
        /// A1, 2 and P 3 give the three urgency levels; B and null, which carry none of them, fall
        /// back to Gepaste spoed.
        /// </summary>
        [Theory]
        [InlineData("A1", "Spoed")]
        [InlineData("2", "Gepaste spoed")]
        [InlineData("P 3", "Geen spoed")]
        [InlineData("B", "Gepaste spoed")]
        [InlineData(null, "Gepaste spoed")]
        public void PrioBecomesPrioriteit(string Prio, string Prioriteit)
        {
            Assert.Equal(Prioriteit, new NotificationMessage(Pager(Prio: Prio)).Prioriteit);
        }

        /// <summary>
        /// A missing region also drops the comma, a missing street also drops the house number, and
        /// a missing house number leaves the region and street.
        /// </summary>
        [Theory]
        [InlineData(null, "Kerkstraat", "5", "Kerkstraat 5")]
        [InlineData("Utrecht", null, "5", "Utrecht")]
        [InlineData("Utrecht", "Kerkstraat", null, "Utrecht, Kerkstraat")]
        public void AdresLeavesOutWhatIsMissing(string Region, string Straat, string HouseNr, string Adres)
        {
            Assert.Equal(Adres, new NotificationMessage(Pager(Region: Region, Straat: Straat, HouseNr: HouseNr)).Adres);
        }

        [Fact]
        public void StrippedMessageIsShortenedPast50Characters()
        {
            NotificationMessage m = new NotificationMessage(Pager());
            // StrippedMessage is set after construction, so the shortened value follows later
            // changes; 50 characters stay whole, while 51 become the first 50 plus "...".
            m.StrippedMessage = new string('x', 50);
            Assert.Equal(new string('x', 50), m.StrippedMessageShortened);
            m.StrippedMessage = new string('x', 51);
            Assert.Equal(new string('x', 50) + "...", m.StrippedMessageShortened);
        }

        [Fact]
        public void DistanceInKilometresOnlyWithCoordinates()
        {
            WGSLocation dam = new WGSLocation { Latitude = 52.3731, Longitude = 4.8926 };
            WGSLocation dom = new WGSLocation { Latitude = 52.0907, Longitude = 5.1214 };
            // Dam to Dom is about 35.05 km, compared to two decimals. The builder's coordinates
            // are those of dom, so GetDistance must give the same figure.
            Assert.Equal(35.05, WGSLocation.Distance(dam, dom), 2);
            Assert.Equal(35.05, new NotificationMessage(Pager()).GetDistance(dam).Value, 2);

            PagerMessage withoutCoordinates = Pager();
            withoutCoordinates.Latitude = withoutCoordinates.Longitude = null;
            // Without coordinates the distance is null and not zero.
            Assert.Null(new NotificationMessage(withoutCoordinates).GetDistance(dam));
        }
    }
}

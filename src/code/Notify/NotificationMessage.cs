/*
 * Turns a PagerMessage from the web service into a notification ready for display. It maps the
 * service code to a Dutch service name and reduces the priority text to one of three labels. It
 * joins region, street and house number into a single address line and builds a details link from
 * the Id. Read-only properties format the text and the timestamp for display, and GetDistance
 * measures from the message's coordinates to a given point through WGSLocation.Distance.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace _pelriRix.code.Notify
{
    class NotificationMessage
    {
        #region Properties

        public long Id { get; set; }

        public string Hulpdienst { get; set; }

        public string Prioriteit { get; set; }

        public string Adres { get; set; }

        public string OriginalMessage { get; set; }

        public string StrippedMessage { get; set; }

        /// <summary>
        /// Net als vrijwel alles van deze applicatie is ook dit vrij ranzig, maar gaat dus om een string van max 50 tekens + puntje puntje puntje
        /// </summary>
        public string StrippedMessageShortened
        {
            get
            {
                // Throws if StrippedMessage is null. For an 80-character message the result is its
                // first 50 characters followed by "...", so 53 characters in all.
                if (this.StrippedMessage.Length <= 50)
                    return this.StrippedMessage;
                else
                    return this.StrippedMessage.Substring(0, 50) + "...";
            }
        }

        public string DienstEnPrio
        {
            get
            {
                return string.Format("{0} ({1})", this.Hulpdienst, this.Prioriteit);
            }
        }

        public DateTime TimeStamp { get; set; }

        public string TimeStampFull
        {
            get
            {
                // The month name comes from the culture of the thread that reads this property.
                return this.TimeStamp.ToString("dd MMMM yyyy, HH:mm:ss");
            }
        }

        public string Url { get; set; }

        public double? Latitude { get; set; }

        public double? Longitude { get; set; }
        #endregion


        #region Constructors

        public NotificationMessage(_pelriRix._112NotifyWS.PagerMessage PagerMessage)
        {

            #region Id
            this.Id = PagerMessage.Id;
            #endregion

            #region Hulpdienst
            // An unknown code passes through unchanged, and so does null.
            switch (PagerMessage.Dienst)
            {
                case "AMB": this.Hulpdienst = "Ambulance"; break;
                case "BRA": this.Hulpdienst = "Brandweer"; break;
                case "POL": this.Hulpdienst = "Politie"; break;
                default: this.Hulpdienst = PagerMessage.Dienst; break;
            }
            #endregion

            #region Prioriteit
            // The labels are tested in the order 1, 2, 3 against the last character of the trimmed
            // text, and the first match wins. For example " 13 " trims to "13", which ends in 3
            // and gives "Geen spoed", while "12" gives "Gepaste spoed". Null, or text ending in
            // anything else, also falls back to "Gepaste spoed".
            if (PagerMessage.Prio != null)
                if (Regex.IsMatch(PagerMessage.Prio.Trim(), "[1]$") || Regex.IsMatch(PagerMessage.Prio, "^(?i)A1$"))
                    this.Prioriteit = "Spoed";
                else if (Regex.IsMatch(PagerMessage.Prio.Trim(), "[2]$") || Regex.IsMatch(PagerMessage.Prio, "^(?i)A2$"))
                    this.Prioriteit = "Gepaste spoed";
                else if (Regex.IsMatch(PagerMessage.Prio.Trim(), "[3]$") || Regex.IsMatch(PagerMessage.Prio, "^(?i)A3$"))
                    this.Prioriteit = "Geen spoed";
                else
                    this.Prioriteit = "Gepaste spoed";
            else
                this.Prioriteit = "Gepaste spoed";
            #endregion

            #region Adres
            // Example: region "Centrum", street "Dorpsstraat" and house number "12" give "Centrum,
            // Dorpsstraat 12". A house number without a street is dropped, and when every part is
            // empty the result is "".
            StringBuilder sbAdress = new StringBuilder();
            if (!String.IsNullOrEmpty(PagerMessage.Region))
                sbAdress.Append(PagerMessage.Region);
            if (!String.IsNullOrEmpty(PagerMessage.Region) && !String.IsNullOrEmpty(PagerMessage.Straat))
                sbAdress.Append(", ");
            if (!String.IsNullOrEmpty(PagerMessage.Straat) && !String.IsNullOrEmpty(PagerMessage.HouseNr))
            {
                sbAdress.Append(PagerMessage.Straat);
                sbAdress.Append(" ");
                sbAdress.Append(PagerMessage.HouseNr);
            }
            else if (!String.IsNullOrEmpty(PagerMessage.Straat))
                sbAdress.Append(PagerMessage.Straat);

            this.Adres = sbAdress.ToString();
            #endregion

            #region OriginalMessage
            this.OriginalMessage = PagerMessage.Message;
            #endregion

            #region StrippedMessage
            this.StrippedMessage = PagerMessage.StrippedMessage;
            #endregion

            #region TimeStamp
            // Throws if the service sent no timestamp, and then the message is not built.
            this.TimeStamp = PagerMessage.TimeStamp.Value;
            #endregion

            #region Longitude en Latitude
            this.Longitude = PagerMessage.Longitude;
            this.Latitude = PagerMessage.Latitude;
            #endregion

            #region Url
            // The link depends only on Id.
            this.Url = String.Format("http://www.alerts-portal.example/alerts/details.aspx?pme={0}", this.Id);
            #endregion
        }
        #endregion

        /// <summary>
        /// Returns kilometres, or null when Longitude is missing. Latitude is read with .Value, so
        /// it must be set whenever Longitude is.
        /// </summary>
        public double? GetDistance(WGSLocation Location)
        {
            if (this.Longitude.HasValue)
            {
                WGSLocation gl = new WGSLocation();
                gl.Latitude = this.Latitude.Value;
                gl.Longitude = this.Longitude.Value;
                return WGSLocation.Distance(gl, Location);
            }
            else
                return null;
        }
    }
}

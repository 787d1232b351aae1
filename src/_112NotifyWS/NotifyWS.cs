using System;
using System.Configuration;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;

namespace _pelriRix._112NotifyWS
{
    /// <summary>
    /// SOAP 1.1 client of the notification web service, as a web reference would generate it.
    /// Its Url comes from the appSettings entry NotifyWSUrl in App.config.
    /// </summary>
    [WebServiceBinding(Name = "NotifyWSSoap", Namespace = NotifyWS.Namespace)]
    public class NotifyWS : SoapHttpClientProtocol
    {
        public const string Namespace = "http://tempuri.org/";

        /// <summary>
        /// Read before the base constructor runs: under Mono that constructor switches
        /// ConfigurationManager to System.Web's configuration, which lacks App.config's appSettings.
        /// </summary>
        static readonly string ConfiguredUrl = ConfigurationManager.AppSettings["NotifyWSUrl"];

        public NotifyWS()
        {
            this.Url = ConfiguredUrl;
        }

        [SoapDocumentMethod(Namespace + "GetNotifications", RequestNamespace = Namespace, ResponseNamespace = Namespace,
            Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public PagerMessage[] GetNotifications(string clientId, int fromId, NotifyLocation[] locations)
        {
            return (PagerMessage[])this.Invoke("GetNotifications", new object[] { clientId, fromId, locations })[0];
        }
    }

    public class PagerMessage
    {
        public long Id { get; set; }
        public string Dienst { get; set; }
        public string Prio { get; set; }
        public string Region { get; set; }
        public string Straat { get; set; }
        public string HouseNr { get; set; }
        public string Message { get; set; }
        public string StrippedMessage { get; set; }
        public DateTime? TimeStamp { get; set; }
        public double? Longitude { get; set; }
        public double? Latitude { get; set; }
    }

    public class NotifyLocation
    {
        public double Longitude { get; set; }
        public double Latitude { get; set; }
        public double Straal { get; set; }
        public bool Ambulance { get; set; }
        public bool Politie { get; set; }
        public bool Brandweer { get; set; }
        public bool Overig { get; set; }
    }
}

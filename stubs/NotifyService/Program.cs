// Stand-in for the notification web service that the program polls: it answers the SOAP 1.1
// GetNotifications request with the messages of an XML data file, read anew on each request.
// Usage: mono NotifyService.exe DATAFILE [URL]
using System;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml;

namespace NotifyService
{
    static class Program
    {
        const string SoapNs = "http://schemas.xmlsoap.org/soap/envelope/";
        const string ServiceNs = "http://tempuri.org/";

        static void Main(string[] args)
        {
            string dataFile = args[0];
            // The default is the address in src/App.config.
            string url = args.Length > 1 ? args[1] : "http://127.0.0.1:8112/NotifyWS.asmx";
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(new Uri(url).GetLeftPart(UriPartial.Authority) + "/");
            listener.Start();
            Console.WriteLine("Listening on {0}, messages from {1}", url, dataFile);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                try
                {
                    Answer(context, dataFile);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                    context.Response.StatusCode = 500;
                }
                context.Response.Close();
            }
        }

        static void Answer(HttpListenerContext context, string dataFile)
        {
            XmlDocument request = new XmlDocument();
            request.Load(context.Request.InputStream);
            XmlNode call = request.GetElementsByTagName("GetNotifications", ServiceNs)[0];
            long fromId = XmlConvert.ToInt64(call["fromId", ServiceNs].InnerText);
            XmlNodeList locations = call.SelectNodes("*[local-name()='locations']/*");

            XmlDocument data = new XmlDocument();
            data.Load(dataFile);
            var messages = data.DocumentElement.ChildNodes.OfType<XmlElement>()
                .Where(m => XmlConvert.ToInt64(m["Id"].InnerText) > fromId && Fits(m, locations))
                .OrderBy(m => XmlConvert.ToInt64(m["Id"].InnerText));

            context.Response.ContentType = "text/xml; charset=utf-8";
            using (XmlWriter w = XmlWriter.Create(context.Response.OutputStream, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
            {
                w.WriteStartElement("soap", "Envelope", SoapNs);
                w.WriteStartElement("Body", SoapNs);
                w.WriteStartElement("GetNotificationsResponse", ServiceNs);
                w.WriteStartElement("GetNotificationsResult", ServiceNs);
                foreach (XmlElement message in messages)
                {
                    w.WriteStartElement("PagerMessage", ServiceNs);
                    foreach (XmlElement field in message.ChildNodes.OfType<XmlElement>())
                        w.WriteElementString(field.Name, ServiceNs, field.InnerText);
                    w.WriteEndElement();
                }
                w.WriteEndDocument();
            }
        }

        /// <summary>
        /// True when the message lies within Straal km of a location whose flag fits its Dienst.
        /// </summary>
        static bool Fits(XmlElement message, XmlNodeList locations)
        {
            if (message["Latitude"] == null || message["Longitude"] == null)
                return false;
            double lat = XmlConvert.ToDouble(message["Latitude"].InnerText);
            double lon = XmlConvert.ToDouble(message["Longitude"].InnerText);
            string dienst = message["Dienst"] == null ? null : message["Dienst"].InnerText;
            string flag = dienst == "AMB" ? "Ambulance" : dienst == "BRA" ? "Brandweer" : dienst == "POL" ? "Politie" : "Overig";
            foreach (XmlElement location in locations)
            {
                if (XmlConvert.ToBoolean(location[flag, ServiceNs].InnerText)
                    && Kilometres(lat, lon, XmlConvert.ToDouble(location["Latitude", ServiceNs].InnerText), XmlConvert.ToDouble(location["Longitude", ServiceNs].InnerText))
                        <= XmlConvert.ToDouble(location["Straal", ServiceNs].InnerText))
                    return true;
            }
            return false;
        }

        static double Kilometres(double lat1, double lon1, double lat2, double lon2)
        {
            double rad = Math.PI / 180;
            double a = Math.Pow(Math.Sin((lat2 - lat1) * rad / 2), 2)
                + Math.Cos(lat1 * rad) * Math.Cos(lat2 * rad) * Math.Pow(Math.Sin((lon2 - lon1) * rad / 2), 2);
            return 2 * 6371 * Math.Asin(Math.Min(1, Math.Sqrt(a)));
        }
    }
}

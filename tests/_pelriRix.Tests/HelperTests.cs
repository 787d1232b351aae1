/*
 * Checks four helpers against small fixed inputs. Serializer writes a NotifyLocationSetting to a
 * temporary file and reads it back. Cloner copies into an existing object and also makes a new
 * one. Xml adds nodes and reads typed values with defaults. Logger's line format is captured
 * through a Trace listener.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Xml;
using _pelriRix.code.Notify;
using _pelriRix.logging;
using _pelriRix.util;
using Xunit;

namespace _pelriRix.Tests
{
    public class HelperTests
    {
        [Fact]
        public void SerializerWritesAndReadsBack()
        {
            string file = Path.GetTempFileName();
            Serializer.SerializeObject(new NotifyLocationSetting { Enabled = true, Latitude = 52.09, Longitude = 5.12, Straal = 10, Politie = true }, file);
            NotifyLocationSetting read = (NotifyLocationSetting)Serializer.DeSerializeObject(file);
            File.Delete(file);

            Assert.True(read.Enabled && read.Politie && !read.Ambulance);
            Assert.Equal(52.09, read.Latitude);
            Assert.Equal(10, read.Straal);
            // The file was deleted above, so reading it must fail, and Assert.Throws accepts only
            // the exact type Exception, not a subclass of it.
            Assert.Throws<Exception>(() => Serializer.DeSerializeObject(file));
        }

        [Fact]
        public void ClonerCopiesPublicProperties()
        {
            NotifyLocationSetting source = new NotifyLocationSetting { LocationAddress = "Dam 1", Straal = 5, Brandweer = true };
            NotifyLocationSetting copy = new NotifyLocationSetting();
            Cloner.Copy(source, copy);
            NotifyLocationSetting clone = Cloner.Clone(source);

            foreach (NotifyLocationSetting s in new[] { copy, clone })
                Assert.True(s.LocationAddress == "Dam 1" && s.Straal == 5 && s.Brandweer);
            // NotSame shows that Clone builds a new object; the loop above shows that both ways of
            // copying carry the same three values.
            Assert.NotSame(source, clone);
        }

        [Fact]
        public void XmlAddsNodesAndReadsTypedValues()
        {
            XmlDocument doc = new XmlDocument();
            XmlNode root = doc.AppendChild(doc.CreateElement("Root"));
            Xml.AddNode(root, "Comma", "52,1");
            Xml.AddNode(root, "Dot", "52.1");
            Xml.AddNode(root, "Empty");

            Assert.Equal("<Root><Comma>52,1</Comma><Dot>52.1</Dot><Empty /></Root>", doc.OuterXml);
            // "52,1" and "52.1" must both read as 52.1, so ReadXPathValue has to accept either a
            // comma or a dot as the decimal separator.
            Assert.Equal(52.1, Xml.ReadXPathValue(root, "Comma", (double?)null));
            Assert.Equal(52.1, Xml.ReadXPathValue(root, "Dot", (double?)null));
            // An empty element and a missing one both give the default 7 for a double?, while for
            // a string an empty element gives "" and not the default.
            Assert.Equal(7, Xml.ReadXPathValue(root, "Empty", (double?)7));
            Assert.Equal(7, Xml.ReadXPathValue(root, "Missing", (double?)7));
            Assert.Equal("", Xml.ReadXPathValue(root, "Empty", "none"));
        }

        [Fact]
        public void LoggerWritesALineAnEntryThroughTrace()
        {
            StringWriter log = new StringWriter();
            TextWriterTraceListener listener = new TextWriterTraceListener(log);
            // The listener is attached only around the three calls, so lines[0] to lines[2] are
            // these entries unless another thread writes through Trace in between.
            Trace.Listeners.Add(listener);
            Logger.WriteInfoEntry("started");
            Logger.WriteVerboseEntry("found {0} messages", 3);
            Logger.WriteErrorEntry("failed", new InvalidOperationException("boom"));
            Trace.Listeners.Remove(listener);

            string[] lines = log.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.None);
            // Only the INFO line is matched in full, timestamp included; the ERROR line goes on
            // with the exception text, so it is only checked for a substring.
            Assert.Matches(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d INFO started$", lines[0]);
            Assert.EndsWith(" VERBOSE found 3 messages", lines[1]);
            Assert.Contains(" ERROR failed System.InvalidOperationException: boom", lines[2]);
        }
    }
}

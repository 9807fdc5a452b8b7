// Stand-in for SAP Business One's DI Server (SBODI_Server.Node, a COM host program that can't be had here).
// Only what the service calls: the parameterless constructor and Interact(string).
// Each SOAP message is answered with a SOAP envelope that names the command it received
// (the first element of the Body) and carries that command's content back; a message that
// is not a SOAP envelope is answered with a SOAP fault. No SAP company is touched.
using System;
using System.Linq;
using System.Xml.Linq;

namespace SBODI_Server
{
    public class Node
    {
        private static readonly XNamespace env = "http://schemas.xmlsoap.org/soap/envelope/";

        public string Interact(string sMensajeSOAP)
        {
            XElement oComando;
            try
            {
                XElement oCuerpo = XDocument.Parse(sMensajeSOAP).Root.Elements().First(e => e.Name.LocalName == "Body");
                oComando = oCuerpo.Elements().First();
            }
            catch (Exception ex)
            {
                return new XElement(env + "Envelope", new XElement(env + "Body", new XElement(env + "Fault",
                    new XElement("faultcode", "env:Client"), new XElement("faultstring", ex.Message)))).ToString(SaveOptions.DisableFormatting);
            }
            return new XElement(env + "Envelope", new XElement(env + "Body",
                new XElement(oComando.Name.LocalName + "Response", new XAttribute("Command", oComando.Name.LocalName), oComando.Nodes())))
                .ToString(SaveOptions.DisableFormatting);
        }
    }
}

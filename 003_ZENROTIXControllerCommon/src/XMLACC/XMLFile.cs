/*
 * Two serializable message shapes, with roots NPXML_2 and NPXML_3, that share Version and Command;
 * the first adds result text and the second adds EndRequest.
 */
using System;
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC 
{
	[XmlRootAttribute("NPXML_2")]
	public class Xmlfile
	{
        public double Version;
        public string Command;
        public string Result;
        public string ResultMessage;
	}
    
    [XmlRootAttribute("NPXML_3")]
	public class xml3003
	{
        public double Version;
        public string Command;
        public string EndRequest;
	}
}

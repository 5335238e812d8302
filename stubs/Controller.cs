// IController is the device controller interface that the host program hands in.
// CController is a plain stand-in for the device controller: it answers from a small XML file,
//   <CONTROLLER>
//     <AVAIL FIELD_ID="..." TYPE="Analog"/>        a field available for that type
//     <IMAGE FIELD_ID="..." NAME="..." FILE="..."/> a field's image resource name or file
//   </CONTROLLER>
using System.Xml;

namespace Controller
{
    public interface IController
    {
        void GetAvail(uint handleToDatabase, string fieldId, string type, out bool available);
        void GetImageInfo(uint handleToDatabase, string fieldId, out string fieldName, out string fileName);
    }

    public class CController : IController
    {
        private readonly XmlDocument answers = new XmlDocument();

        public CController(string file)
        {
            answers.Load(file);
        }

        public void GetAvail(uint handleToDatabase, string fieldId, string type, out bool available)
        {
            XmlElement entry = Find("AVAIL", fieldId, type);
            available = entry != null;
        }

        /// <summary>Both strings are empty when the file names no image for the field.</summary>
        public void GetImageInfo(uint handleToDatabase, string fieldId, out string fieldName, out string fileName)
        {
            XmlElement entry = Find("IMAGE", fieldId, null);
            fieldName = entry == null ? string.Empty : entry.GetAttribute("NAME");
            fileName = entry == null ? string.Empty : entry.GetAttribute("FILE");
        }

        private XmlElement Find(string kind, string fieldId, string type)
        {
            foreach (XmlElement entry in answers.GetElementsByTagName(kind))
            {
                if (entry.GetAttribute("FIELD_ID") == fieldId && (type == null || entry.GetAttribute("TYPE") == type))
                {
                    return entry;
                }
            }
            return null;
        }
    }
}

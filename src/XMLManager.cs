/*
 * Turns an XML string into an object of any type T. The text is encoded as UTF-8 and deserialized
 * with XmlSerializer.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Text;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;

public static class XMLManager {

    public static T LoadXMLData<T>(string tutorialData) {
        // Null or empty text returns default(T), which is null for class types.
        if(string.IsNullOrEmpty(tutorialData)) {
            return default(T);
        }
        MemoryStream memStream = new MemoryStream(Encoding.UTF8.GetBytes(tutorialData));
        XmlReader xmlReader = XmlReader.Create(memStream);
        XmlSerializer serializer = new XmlSerializer(typeof(T));
        T xmlData = (T)serializer.Deserialize(xmlReader);
        memStream.Close();
        return xmlData;
    }
}

/*
 * Stand-in part of the stub programs (POM, EZSMServer): the file access that 003 XMLAccStruct.cs
 * (CXmlCtrlBase) calls on XmlAccess, without the controller's log objects.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace ZENROTIX.Controller.Common.XMLACC
{
    /// <summary>
    /// The file access of XMLAccStruct.cs (CXmlCtrlBase) for this program: plain XmlSerializer,
    /// as the controller's XmlAccess does without its retries and logs.
    /// </summary>
    public static class XmlAccess
    {
        public static bool XMLFile2Struct<T>(string path, out T value)
        {
            value = default(T);
            try
            {
                using (FileStream fs = File.OpenRead(path))
                {
                    value = (T)new XmlSerializer(typeof(T)).Deserialize(fs);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static bool XMLStruct2File<T>(T value, string path)
        {
            try
            {
                using (FileStream fs = File.Create(path))
                {
                    new XmlSerializer(typeof(T)).Serialize(fs, value);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}

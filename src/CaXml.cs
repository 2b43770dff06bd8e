/*
 * Exposes native XML signing and verification exports from sxml.dll as public instance methods
 * with the exported gt-prefixed names, and each method forwards its arguments and returns the
 * native result unchanged. The class holds no fields, so any state shared between calls lives in
 * the native library.
 */
using System.Runtime.InteropServices; 

namespace XmlLib
{
    public class CaXml
    {
        /// <summary>
        /// No CharSet is set, so string arguments and string results are marshalled as ANSI, and
        /// the bool result is read as a 4-byte Win32 BOOL.
        /// </summary>
        [DllImport("sxml.dll", EntryPoint = "gtSignXmlFile")]
        static extern bool SignXmlFile(string szXmlFileName, string szSignedXmlFileName);

        [DllImport("sxml.dll", EntryPoint = "gtVerifyXmlFile")]
        static extern bool VerifyXmlFile(string szSignedXmlFileName);

        [DllImport("sxml.dll", EntryPoint = "gtSignXmlString")]
        static extern string SignXmlString(string szXMLString);

        [DllImport("sxml.dll", EntryPoint = "gtVerifyXmlString")]
        static extern string VerifyXmlString(string szXMLString);


        [DllImport("sxml.dll", EntryPoint = "gtSignXmlFile2String")]
        static extern string SignXmlFile2String(string szXmlFileName);


        
        


        [DllImport("sxml.dll", EntryPoint = "gtGetErrMsg")]
        static extern string GetErrMsg();

        [DllImport("sxml.dll", EntryPoint = "gtResetCert")]
        static extern void ResetCert();

        
        /// <summary>
        /// A false result is passed straight back from the native call, and no exception is raised
        /// here.
        /// </summary>
        public bool gtSignXmlFile(string szXmlFileName, string szSignedXmlFileName)
        {
            return SignXmlFile(szXmlFileName, szSignedXmlFileName);
        }

        public bool gtVerifyXmlFile(string szSignedXmlFileName)
        {
            return VerifyXmlFile(szSignedXmlFileName);
        }

        public string gtSignXmlString(string szXMLString)
        {
            return SignXmlString(szXMLString);
        }

        public string gtVerifyXmlString(string szXMLString)
        {
            return VerifyXmlString(szXMLString);
        }

        public string gtSignXmlFile2String(string szXmlFileName)
        {
            return SignXmlFile2String(szXmlFileName);
        }
       
        
        

        public string gtGetErrMsg()
        {
            return GetErrMsg();
        }

        /// <summary>
        /// The native export returns nothing, so this wrapper reports no outcome.
        /// </summary>
        public void gtResetCert()
        {
            ResetCert();
        }
    }
}

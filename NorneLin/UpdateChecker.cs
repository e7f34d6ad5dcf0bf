using System;
using System.IO;
using System.Net;
using System.Xml;

namespace NorneLin
{
    public class UpdateChecker
    {
        #region "Public"
        /// <summary>
        /// Returns true only when the download and parse succeed and the listed version differs
        /// from myVersion.
        /// </summary>
        public bool CheckForUpdate(string myXMLfile, string myVersion)
        {
            bool ReturnVal = false;
            // Stays myVersion, so no update is reported, when the file lists no Program_Info.
            string newVersion = myVersion;

            try
            {

                //Create a request for the URL.     
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(string.Format(myXMLfile));
                request.Method = "GET";
                request.AllowAutoRedirect = true;

                // Get the response.
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();

                // Get the stream containing content returned by the server.
                Stream stream = response.GetResponseStream();

                // Open the stream using a StreamReader for easy access.
                StreamReader reader = new StreamReader(stream);

                // Read the content.
                string responseFromServer = reader.ReadToEnd();
                response.Close();

                //Create the XML document instance
                XmlDocument Doc = new XmlDocument();
                // With no resolver, external DTDs and entities in the downloaded XML are not
                // fetched.
                Doc.XmlResolver = null;

                //Populate the document
                Doc.InnerXml = responseFromServer;

                XmlNodeList nodes = Doc.SelectNodes("/XML_DIZ_INFO/Program_Info");

                if (nodes.Count > 0)
                {
                    // If Program_Version is missing, SelectSingleNode returns null and the
                    // exception is caught below, so no update is reported.
                    newVersion = nodes[0].SelectSingleNode("Program_Version").InnerText;
                }
            }
            catch (System.Exception)
            {
                ReturnVal = false;
                return ReturnVal;
            }

            // Plain string inequality, so any difference, even an older or differently formatted
            // remote version, counts as an update.
            if (newVersion != myVersion)
            {
                ReturnVal = true;
            }

            return ReturnVal;
        }
        #endregion
    }
}

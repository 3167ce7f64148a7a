using System;
using System.Xml;
using System.Xml.Schema;

namespace ValidationUtils
{
    public class Class1
    {
        public string xmlPath;
        public string xsdPath;
        public string validationResultStr;
        public int validationCalledCount;
        public int elemCount;

        private XmlDocument xmlDoc = new XmlDocument();

        // Loads the xml file and counts its elements; false when it is not well-formed xml.
        public bool OpenXmlFileUtils(string path)
        {
            try
            {
                xmlDoc.Load(path);
            }
            catch (Exception)
            {
                return false;
            }
            elemCount = xmlDoc.SelectNodes("//*").Count;
            return true;
        }

        // Validates the loaded xml against the xsd; each failure adds its message as one line.
        public void ValidateXMLUtils(string xsdPath, int option)
        {
            try
            {
                xmlDoc.Schemas.Add(null, xsdPath);
                xmlDoc.Validate(ValidationFailed);
            }
            catch (Exception ex)
            {
                validationResultStr += ex.Message + "\n";
                return;
            }
            if (validationCalledCount == 0)
            {
                validationResultStr = "Validation Success!";
            }
        }

        private void ValidationFailed(object sender, ValidationEventArgs e)
        {
            validationCalledCount++;
            validationResultStr += e.Message + "\n";
        }
    }
}

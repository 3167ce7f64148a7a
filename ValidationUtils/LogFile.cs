using System;
using System.IO;

namespace ValidationUtils
{
    public class LogFile
    {
        // Appends one line: date and time, level, message.
        public void Logs(string message, string level)
        {
            File.AppendAllText("SchemaValidator.log", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + level + " " + message + Environment.NewLine);
        }
    }
}

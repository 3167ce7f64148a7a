/*
 * Runs a command-line check of an XML file against an XSD file and turns the outcome into an exit
 * code: 0 when validation succeeds or yields no result string, 1 otherwise. Both paths are checked
 * for existence and stored on a Class1 instance, which must open the XML file before
 * ValidateXMLUtils runs and which then exposes the result text and the element and failure counts.
 * A failing result is split into lines, each non-PATH line is written piece by piece to LogFile,
 * and the failed item names are printed in colour.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using ValidationUtils; 

namespace SchemaValidatorCmdTool
{
    class Program
    {
        static int Main(string[] args)
        {

            // Clearing is skipped when output is redirected, since there is no console window to
            // clear.
            if (Console.IsOutputRedirected == false)
            {
                Console.Clear();
            }

            Console.WriteLine("-----------------------------------------------------");
            Console.WriteLine("+         Schema Validator - Commandline tool     +");
            Console.WriteLine("-----------------------------------------------------");
            Console.WriteLine("");


            // Only the first two arguments are used (XML path, then XSD path); any further ones
            // are ignored.
            if (args.Length < 2)
            {
                Console.WriteLine("Usage: File.xml <string> File.xsd <string>");
                Console.WriteLine("Please provide xml and xsd file path as arguments.");
                return 1;
            }

            ValidationUtils.Class1 obj = new ValidationUtils.Class1();

            ValidationUtils.LogFile logObj = new ValidationUtils.LogFile();


            // 1. Check if the value of the parameters present for xml and xsd are empty or not. 2. If all fine then call the validateXml function
            if (args[0] != null && args[1] != null)
            {
                obj.xmlPath = args[0];
                obj.xsdPath = args[1];

                // Both paths are checked here so that a missing file exits with code 1 and a
                // specific message before any parsing starts.
                if (File.Exists(obj.xmlPath) == false)
                {
                    Console.WriteLine("xml file not found!");
                    return 1;
                }

                if (File.Exists(obj.xsdPath) == false)
                {
                    Console.WriteLine("xsd file not found!");
                    return 1;
                }

            }
            List<string> xpathlist = new List<string>();

            // A false return from opening the XML stops the run with code 1 before validation; the
            // XSD is only used afterwards.
            if (obj.OpenXmlFileUtils(obj.xmlPath))
            {
                obj.ValidateXMLUtils(obj.xsdPath, 0);

                    // A null result skips both branches below and falls through to exit code 0.
                    if(obj.validationResultStr!=null)
                {
                    // Any result text that lacks "Success!" is treated as a failure report.
                    if(obj.validationResultStr.Contains("Success!")==false)
                    {
                        try
                        {

                            string searchTerm = "PATH";
                            int count;
                            string dash = " - ";
                            string[] resultContentArr;
                            List<string> failedResultPath = new List<string>();
                            int resultCount;
                            String[] arrayOfResultStr;

                            // Each non-empty line of the result string becomes one entry to log.
                            resultContentArr = obj.validationResultStr.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);

                            var query = resultContentArr.Where(word => word.ToLowerInvariant() == searchTerm.ToLowerInvariant());

                            count = query.Count();

                            arrayOfResultStr = null;

                            resultCount = resultContentArr.Count();

                            failedResultPath = new List<string>();

                            foreach (string resultStr in resultContentArr)
                            {

                                // Split on " - ", so a dash inside a name or value such as
                                // 'item-no' or '2026-12-14' stays in its piece.
                                arrayOfResultStr = resultStr.Split(dash);

                                // Lines containing "PATH" are neither logged nor added to the
                                // failed list.
                                if (resultStr.Contains("PATH") == false)
                                {


                                    // Each logged error is preceded by a separator line with a
                                    // blank level.
                                    logObj.Logs("-------------------------------------------------------------", " ");
                                    if (arrayOfResultStr[0] != null)
                                    {
                                        logObj.Logs(arrayOfResultStr[0], "ERROR");

                                        // Reduces an attribute message to its name: "The 'id'
                                        // attribute is invalid" loses its suffix to give "The
                                        // 'id", then its prefix to give "id".
                                        string s = arrayOfResultStr[0].Replace("' attribute is invalid", "");
                                        s = s.Replace("The '", "");
                                        failedResultPath.Add(s);

                                    }
                                    if (arrayOfResultStr.Length > 1)
                                    {
                                        // A non-PATH line holding no dash has one element only, so
                                        // indexes 1 and 2 are read only where they exist.
                                        logObj.Logs(arrayOfResultStr[1], "WARN");
                                    }

                                    if (arrayOfResultStr.Length > 2)
                                    {
                                        logObj.Logs(arrayOfResultStr[2], "WARN");
                                    }
                                }
                            }

                            // The failed count comes from validationCalledCount on the validator,
                            // not from the number of lines parsed above.
                            logObj.Logs("Total item failed count : " + obj.validationCalledCount.ToString(), "INFO");
                            logObj.Logs("Total item count : " + obj.elemCount.ToString(), "INFO");
                            logObj.Logs("-------------------------------------------------------------", " ");

                            Console.ForegroundColor = ConsoleColor.Red;
                            Console.WriteLine("Validation fails!!");
                            Console.WriteLine("Total item failed count : " + obj.validationCalledCount.ToString(), "INFO");
                            Console.WriteLine();
                            Console.WriteLine("Failed items :");
                            // The white background applies only to the failed-item list and is
                            // cleared by ResetColor below.
                            Console.BackgroundColor = ConsoleColor.White;
                            foreach (string s in failedResultPath)
                            {
                                Console.WriteLine(s);
                            }
                            Console.ResetColor();
                            Console.WriteLine();
                            // Pass count is derived as elemCount minus validationCalledCount, so
                            // 10 elements with 3 failures prints 7.
                            Console.WriteLine("Total item pass count : " + (obj.elemCount - obj.validationCalledCount).ToString(), "INFO");

                            // Every failure exits here with code 1, before the key wait at the
                            // end.
                            return 1;
                        }
                        catch (Exception ex)
                        {
                            // Any exception while parsing or logging the result prints only its
                            // message and still exits with code 1.
                            Console.WriteLine(ex.Message);
                            return 1;
                        }


                    }

                    else
                    {
                        // Written without a newline; the "\n" written after the branch ends the
                        // line.
                        Console.Write(obj.validationResultStr);
                        logObj.Logs(obj.validationResultStr, "INFO");
                    }
                }

            }
            else
            {
                Console.WriteLine("Xml file path is incorrect. Please try again!");
                return 1;
            }

            Console.Write("\n");
            // Waits for a key before exiting on success or a null result, at a terminal only; a run
            // whose input is redirected exits at once. The failure path returns before this.
            if (Console.IsInputRedirected == false)
            {
                Console.ReadKey();
            }
            return 0;
        }
    }
}

/*
 * Runs the built command-line validator as a separate dotnet process and checks its exit code,
 * console text and log file for each case: no arguments, missing files, xml that is not
 * well-formed, a schema that cannot be read, a valid file, an invalid file and a log that cannot
 * be written. Each run gets its own new temporary working directory, so the log read back holds
 * only that run's lines. Example files are looked up next to the test assembly.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace SchemaValidatorCmdTool.Tests
{
    public class ProgramTests
    {
        /// <summary>
        /// Builds an absolute path under the examples folder in the test output, so it still
        /// resolves when the run's working directory is a temp folder.
        /// </summary>
        private static string Example(string name)
        {
            return Path.Combine(AppContext.BaseDirectory, "examples", name);
        }

        private static (int code, string output, string log) Run(params string[] args)
        {
            // A fresh empty directory per call keeps log lines from earlier runs out of the log
            // that this run returns.
            return RunIn(Directory.CreateTempSubdirectory().FullName, args);
        }

        // Runs the built tool with input redirected in the given working directory; returns exit code, console text and log.
        private static (int code, string output, string log) RunIn(string dir, string[] args)
        {
            ProcessStartInfo info = new ProcessStartInfo("dotnet")
            {
                WorkingDirectory = dir,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            };
            // The tool dll goes first so dotnet runs it. ArgumentList passes each argument
            // separately, so a path with spaces stays one argument.
            info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "SchemaValidatorCmdTool.dll"));
            foreach (string arg in args)
            {
                info.ArgumentList.Add(arg);
            }
            using Process process = Process.Start(info);
            // Closing input at once means any console read by the tool sees end of input instead
            // of waiting for a key.
            process.StandardInput.Close();
            // Output is read to the end before WaitForExit, so a full output pipe cannot leave
            // both processes waiting on each other.
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            string logPath = Path.Combine(dir, "SchemaValidator.log");
            // With no log file the log is an empty string, so a log check fails as an assertion
            // rather than as an exception.
            string log = File.Exists(logPath) ? File.ReadAllText(logPath) : "";
            return (process.ExitCode, output, log);
        }

        [Fact]
        public void NoArgumentsPrintsUsage()
        {
            var result = Run();
            Assert.Equal(1, result.code);
            Assert.Contains("Usage: File.xml <string> File.xsd <string>", result.output);
        }

        [Fact]
        public void MissingFilesAreReported()
        {
            var result = Run("missing.xml", Example("order.xsd"));
            Assert.Equal(1, result.code);
            Assert.Contains("xml file not found!", result.output);

            // The other argument is a real example file, so the message comes only from the one
            // missing file.
            result = Run(Example("order.xml"), "missing.xsd");
            Assert.Equal(1, result.code);
            Assert.Contains("xsd file not found!", result.output);
        }

        [Fact]
        public void NotWellFormedXmlIsRejected()
        {
            string path = Path.GetTempFileName();
            // The tags are left unclosed, so loading this file fails as xml that is not
            // well-formed.
            File.WriteAllText(path, "<order><item>");
            var result = Run(path, Example("order.xsd"));
            Assert.Equal(1, result.code);
            Assert.Contains("Xml file path is incorrect", result.output);
        }

        [Fact]
        public void SchemaThatCannotBeReadFails()
        {
            // The xml is passed as the schema, so schema loading fails because its root element is
            // not schema.
            var result = Run(Example("order.xml"), Example("order.xml"));
            Assert.Equal(1, result.code);
            Assert.Contains("Validation fails!!", result.output);
            Assert.Contains("The root element of a W3C XML Schema should be <schema>", result.output);
        }

        [Fact]
        public void ValidFilePasses()
        {
            var result = Run(Example("order.xml"), Example("order.xsd"));
            Assert.Equal(0, result.code);
            Assert.Contains("Validation Success!", result.output);
            Assert.Contains("INFO Validation Success!", result.log);
        }

        [Fact]
        public void InvalidFileListsEachFailure()
        {
            var result = Run(Example("order-invalid.xml"), Example("order.xsd"));
            Assert.Equal(1, result.code);
            Assert.Contains("Validation fails!!", result.output);
            Assert.Contains("Total item failed count : 3", result.output);
            // The attribute name is expected on a line of its own.
            Assert.Contains("\nid\n", result.output);
            Assert.Contains("The required attribute 'id' is missing.", result.output);
            Assert.Contains("quantity' element is invalid", result.output);
            Assert.Contains("Total item pass count : 7", result.output);
            Assert.Contains("ERROR The required attribute 'id' is missing.", result.log);
            Assert.Contains("WARN The string 'many' is not a valid Int32 value.", result.log);

            // A dash inside a name or a value stays in its piece.
            string path = Path.GetTempFileName();
            File.WriteAllText(path, "<order><item id='1' item-no='2'><name>a</name><quantity>2026-12-14</quantity></item></order>");
            result = Run(path, Example("order.xsd"));
            // The dash in item-no must not split the attribute name, so the whole name appears on
            // one line.
            Assert.Contains("\nitem-no' attribute is not declared.\n", result.output);
            Assert.Contains("WARN The string '2026-12-14' is not a valid Int32 value.", result.log);
        }

        [Fact]
        public void LogThatCannotBeWrittenFailsTheRun()
        {
            string dir = Directory.CreateTempSubdirectory().FullName;
            // A directory with the log's name makes the append fail. The run must then exit with 1
            // and name the log in its output.
            Directory.CreateDirectory(Path.Combine(dir, "SchemaValidator.log"));
            var result = RunIn(dir, new[] { Example("order-invalid.xml"), Example("order.xsd") });
            Assert.Equal(1, result.code);
            Assert.Contains("SchemaValidator.log", result.output);
        }
    }
}

/*
 * xUnit tests that call Administration's methods directly and check their string replies, mostly
 * by loading them as XML and querying with XPath.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using BELMEVEL.Analytics.AdminTasks;
using Xunit;

namespace BELMEVEL.Analytics.Tests
{
    public class AdministrationTests
    {
        [Fact]
        public void GetAssemblyVersion_ReturnsVersionOfEachListedFileInTheProgramFolder()
        {
            // Uses the first .exe found in the startup folder; the test needs at least one, or
            // indexing [0] throws.
            string path = Directory.GetFiles(Application.StartupPath, "*.exe")[0];
            string file = Path.GetFileName(path);
            // The request names one real file and Missing.dll, so one reply can show both the
            // found and the missing case.
            string reply = new Administration().GetAssemblyVersion("<Files><File>" + file + "</File><File>Missing.dll</File></Files>");

            XmlDocument doc = new XmlDocument();
            doc.LoadXml(reply);
            Assert.Equal(FileVersionInfo.GetVersionInfo(path).FileVersion, doc.SelectSingleNode("//File[@Name='" + file + "']/@Version").Value);
            // A missing file must get no Version attribute in the reply.
            Assert.Null(doc.SelectSingleNode("//File[@Name='Missing.dll']/@Version"));
        }

        [Fact]
        public void UpdateFile_WritesBytesBesideTheServerAssembly_AndRefusesPathsOutsideIt()
        {
            Administration admin = new Administration();
            // The expected target is the folder of the assembly that contains Administration.
            string path = Path.Combine(Path.GetDirectoryName(typeof(Administration).Assembly.Location), "UpdateFileTest.bin");

            Assert.Equal(string.Empty, admin.UpdateFile("UpdateFileTest.bin", new byte[] { 1, 2, 3 }));
            Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(path));
            // A name that climbs out with ".." must be refused.
            Assert.Contains("Invalid file name", admin.UpdateFile(Path.Combine("..", "Outside.bin"), new byte[] { 1 }));
            Assert.Contains("Content not provided", admin.UpdateFile("Empty.bin", new byte[0]));
            // Cleanup runs only if every assertion above passed.
            File.Delete(path);
        }

        [Fact]
        public void CheckBusinessLayerStarted_WithoutServiceManager_AnswersErrorTable()
        {
            string reply = new Administration().CheckBusinessLayerStarted();

            XmlDocument doc = new XmlDocument();
            doc.LoadXml(reply);
            Assert.False(string.IsNullOrEmpty(doc.SelectSingleNode("//ErrorTable/ErrorMessage").InnerText));
        }
    }
}

// Stand-in for the ERP host's COM object that starts the client and answers its requests (Program.LoadCCIObject,
// Helper.CCIObject). Namespace, interface and enum carry the interop names the client code uses; plain .NET, no COM.
// CallBELMEVEL keeps app-server files in the folder named by BELMEVEL_APPSERVER_DIR (default <temp>/BELMEVELAppServer).
// A file not there is read from Scripts/ beside the running program (files the product ships), then from this
// assembly's folder (the host's own data: LO.xml operator list, Companies.xml company list).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;
using System.Text.RegularExpressions;
using System.Xml;

namespace sysproreportingservices
{
    // Set from an int cast: 0 stand-alone, 1 client/server.
    public enum ClientServer { }

    public interface sysproreportingservices
    {
        ClientServer ClientServer { get; set; }
        string InitializeSession(string SessionXml);
        void CloseSession(string SessionId);
        void LoadTranslation(string LanguageCode);
        void UnloadTranslation();
        string Translate(string Text);
        string CallBELMEVEL(string SecureData, string RequestXml);
    }

    public class sysproreportingservicesClass : sysproreportingservices
    {
        private readonly HashSet<string> sessions = new HashSet<string>();
        private string language;

        public ClientServer ClientServer { get; set; }

        public string InitializeSession(string SessionXml)
        {
            string id = Guid.NewGuid().ToString("N");
            sessions.Add(id);
            return id;
        }

        public void CloseSession(string SessionId) { sessions.Remove(SessionId); }

        public void LoadTranslation(string LanguageCode) { language = LanguageCode; }

        public void UnloadTranslation() { language = null; }

        public string Translate(string Text) { return Text; }

        public string CallBELMEVEL(string SecureData, string RequestXml)
        {
            string input = Tag(RequestXml, "FunctionXMLIn") ?? string.Empty;
            string call = (Tag(RequestXml, "FunctionObject") + " " + Tag(RequestXml, "FunctionMethod")).Trim();
            switch (call)
            {
                case "COMTSA Update":
                    Directory.CreateDirectory(StoreDir);
                    File.WriteAllText(Path.Combine(StoreDir, FileName(Tag(RequestXml, "filetype"), null)), input);
                    return string.Empty;
                case "COMTSA Delete":
                    // DL: the update list (UF) has been applied and is removed.
                    string type = Tag(RequestXml, "filetype")?.Trim();
                    string stored = Path.Combine(StoreDir, FileName(type == "DL" ? "UF" : type, input.Trim()));
                    if (File.Exists(stored)) File.Delete(stored);
                    return string.Empty;
                case "COMQSA Query":
                    return Query(Tag(input, "FileType"), input, SecureData);
                case "COMQCO Query":
                    return File.ReadAllText(Path.Combine(HostDir, "Companies.xml"));
                case "COMTIM Post":
                case "COMTSM Post":
                    string root = Regex.Match(input, @"^\s*<(\w+)").Groups[1].Value;
                    return string.Format("<{0}><StatusOfItems><ItemsProcessed>1</ItemsProcessed><ItemsInvalid>0</ItemsInvalid></StatusOfItems></{0}>", root);
                default:
                    return Error("Business object '" + call + "' is not supported by the host");
            }
        }

        private static string Query(string type, string input, string secureData)
        {
            string name = FileName(type, Tag(input, "Filename"));
            string path = new[] { StoreDir, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Scripts"), HostDir }
                .Select(d => Path.Combine(d, name)).FirstOrDefault(File.Exists);
            if (path == null) return Error("Application server file '" + name + "' (type " + type + ") not found");

            if (type == "PT")
            {
                // The template is written to the client path the secure data names.
                string target = Regex.Match(secureData ?? string.Empty, @"<filename><!\[CDATA\[(.*?)\]\]></filename>").Groups[1].Value;
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(path, target, true);
                return string.Empty;
            }
            string content = File.ReadAllText(path);
            if (type != "TC") return content;

            // Only the columns of the tables asked for.
            var asked = new HashSet<string>();
            foreach (Match m in Regex.Matches(Tag(input, "Tables") ?? string.Empty, @"<Table>(.*?)</Table>")) asked.Add(m.Groups[1].Value.Trim());
            var doc = new XmlDocument();
            doc.LoadXml(content);
            foreach (XmlNode table in doc.SelectNodes("//TableColumns/Table"))
                if (!asked.Contains(table.SelectSingleNode("TableName")?.InnerText.Trim() ?? string.Empty)) table.ParentNode.RemoveChild(table);
            return doc.OuterXml;
        }

        // SF and PT files go by their own name, other types by type code.
        private static string FileName(string type, string name)
        {
            if (!string.IsNullOrEmpty(name) && (type == "SF" || type == "PT")) return Path.GetFileName(name);
            return type + (type == "DV" ? ".sql" : type == "CI" ? ".txt" : ".xml");
        }

        private static string Tag(string xml, string name)
        {
            int start = xml.IndexOf("<" + name + ">", StringComparison.Ordinal);
            int end = xml.LastIndexOf("</" + name + ">", StringComparison.Ordinal);
            if (start < 0 || end < start) return null;
            start += name.Length + 2;
            return xml.Substring(start, end - start);
        }

        private static string Error(string message)
        {
            return "<BELMEVELAnalytics><ErrorMessage>" + SecurityElement.Escape(message) + "</ErrorMessage></BELMEVELAnalytics>";
        }

        private static string StoreDir
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("BELMEVEL_APPSERVER_DIR");
                return string.IsNullOrEmpty(dir) ? Path.Combine(Path.GetTempPath(), "BELMEVELAppServer") : dir;
            }
        }

        private static string HostDir
        {
            get { return Path.GetDirectoryName(new Uri(typeof(sysproreportingservicesClass).Assembly.CodeBase).LocalPath); } // not the shadow copy
        }
    }
}

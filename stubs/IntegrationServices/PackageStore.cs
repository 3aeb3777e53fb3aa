// Stand-in for SQL Server Integration Services (the package store of an SSIS server), which can't run here.
// It keeps packages by path ("\folder\...\name") as the business layer sends them, and "runs" one by recording
// the run. Everything is kept in packages.xml in the folder the BELMEVEL_SSIS_DIR environment variable names
// (default: <temp>/BELMEVEL/IntegrationServices).
namespace IntegrationServices
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;

    public static class PackageStore
    {
        private static readonly object Sync = new object();

        public static bool Exists(string path)
        {
            return Use(root => Find(root, path) != null);
        }

        public static string[] Paths()
        {
            return Use(root => root.Elements("Package").Select(p => (string)p.Attribute("Path")).ToArray());
        }

        public static void Save(string path, string server, XElement definition)
        {
            Use(root =>
            {
                Find(root, path)?.Remove();
                root.Add(new XElement("Package", new XAttribute("Path", path), new XAttribute("Server", server ?? ""),
                    new XAttribute("Created", DateTime.Now), definition));
                return true;
            });
        }

        public static void Delete(string path)
        {
            Use(root => { Find(root, path)?.Remove(); return true; });
        }

        public static void Run(string path)
        {
            Use(root =>
            {
                XElement package = Find(root, path);
                if (package == null)
                    throw new InvalidOperationException("The package \"" + path + "\" was not found in the package store.");
                package.Add(new XElement("Run", new XAttribute("At", DateTime.Now)));
                return true;
            });
        }

        private static XElement Find(XElement root, string path)
        {
            return root.Elements("Package").FirstOrDefault(p => string.Equals((string)p.Attribute("Path"), path, StringComparison.OrdinalIgnoreCase));
        }

        private static T Use<T>(Func<XElement, T> work)
        {
            lock (Sync)
            {
                string dir = Environment.GetEnvironmentVariable("BELMEVEL_SSIS_DIR");
                if (string.IsNullOrEmpty(dir))
                    dir = Path.Combine(Path.GetTempPath(), "BELMEVEL", "IntegrationServices");
                Directory.CreateDirectory(dir);
                string file = Path.Combine(dir, "packages.xml");
                XElement root = File.Exists(file) ? XElement.Load(file) : new XElement("Packages");
                T result = work(root);
                root.Save(file);
                return result;
            }
        }
    }
}

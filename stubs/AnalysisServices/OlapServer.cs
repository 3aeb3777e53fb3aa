// Stand-in for a SQL Server Analysis Services (multidimensional) server, which can't run here. It keeps each OLAP
// database as the XMLA scripts run on it, and reads from those scripts the data source views, dimensions and cubes
// they create (Create and Alter define them, Delete removes them or the database, Process needs its object to exist).
// Each server is a folder under the one the BELMEVEL_OLAP_DIR environment variable names (default:
// <temp>/BELMEVEL/AnalysisServices), with one XML file per database. It reports itself as a version 12
// multidimensional server whose collation is BELMEVEL_OLAP_COLLATION, else this machine's locale (as the local
// PostgreSQL cluster's collation is taken from it).
namespace AnalysisServices
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;

    public class OlapObject
    {
        public string Kind, ID, Name, DataSourceViewID;
    }

    public class OlapServer
    {
        private static readonly object Sync = new object();
        private static readonly string[] Kinds = { "DataSourceView", "Dimension", "Cube" };
        private readonly string dir;

        /// <summary>
        /// Databases are kept as XML files in a local folder per server name and no connection is
        /// made, unlike a real Analysis Services server, which is reached over the network.
        /// </summary>
        public OlapServer(string name)
        {
            string root = Environment.GetEnvironmentVariable("BELMEVEL_OLAP_DIR");
            if (string.IsNullOrEmpty(root))
                root = Path.Combine(Path.GetTempPath(), "BELMEVEL", "AnalysisServices");
            dir = Path.Combine(root, Safe(string.IsNullOrEmpty(name) ? "localhost" : name.ToLowerInvariant()));
            Directory.CreateDirectory(dir);
        }

        /// <summary>
        /// Both values are fixed in this stub; a real server reports the version and mode it
        /// actually runs.
        /// </summary>
        public string Version { get { return "12.0.2000.8"; } }
        public string Mode { get { return "Multidimensional"; } }

        public string Collation
        {
            get
            {
                // Taken here from environment variables, falling back to "C"; on a real server the
                // collation is a server setting.
                return new[] { "BELMEVEL_OLAP_COLLATION", "LC_ALL", "LC_COLLATE", "LANG" }.Select(Environment.GetEnvironmentVariable)
                    .FirstOrDefault(v => !string.IsNullOrEmpty(v)) ?? "C";
            }
        }

        public string[] Databases()
        {
            lock (Sync)
                return Directory.GetFiles(dir, "*.db.xml").Select(f => (string)XElement.Load(f).Attribute("Name")).OrderBy(n => n).ToArray();
        }

        // Creates the database anew (an existing one of that name is replaced) and runs the script on it.
        public void CreateDatabase(string name, string script)
        {
            lock (Sync)
            {
                XElement old = Find(name);
                XElement db = new XElement("Database", new XAttribute("ID", name), new XAttribute("Name", name));
                Apply(new List<OlapObject>(), XElement.Parse(script), true);
                db.Add(new XElement("Script", script));
                if (old != null)
                    File.Delete(FileOf(old));
                db.Save(FileOf(db));
            }
        }

        // Runs a script on a database; without a database name it runs on the one its first DatabaseID names.
        public void Execute(string database, string script)
        {
            lock (Sync)
            {
                XElement doc = XElement.Parse(script);
                string target = database ?? doc.DescendantsAndSelf().Where(e => e.Name.LocalName == "DatabaseID").Select(e => e.Value).FirstOrDefault();
                XElement db = Find(target);
                if (db == null)
                {
                    XElement def = doc.DescendantsAndSelf().Where(e => e.Name.LocalName == "ObjectDefinition").Select(e => Child(e, "Database")).FirstOrDefault(e => e != null);
                    if (def == null)
                        throw new InvalidOperationException("The '" + target + "' database does not exist on the server.");
                    db = new XElement("Database", new XAttribute("ID", database ?? Value(def, "ID")), new XAttribute("Name", database ?? Value(def, "Name")));
                }
                List<OlapObject> state = Replay(db);
                bool dropped = Apply(state, doc, !db.Elements("Script").Any());
                db.Add(new XElement("Script", script));
                if (dropped)
                    File.Delete(FileOf(db));
                else
                    db.Save(FileOf(db));
            }
        }

        public List<OlapObject> Objects(string database)
        {
            lock (Sync)
            {
                XElement db = Find(database);
                if (db == null)
                    throw new InvalidOperationException("The '" + database + "' database does not exist on the server.");
                return Replay(db);
            }
        }

        private static List<OlapObject> Replay(XElement db)
        {
            List<OlapObject> state = new List<OlapObject>();
            bool fresh = true;
            foreach (XElement script in db.Elements("Script"))
            {
                Apply(state, XElement.Parse(script.Value), fresh);
                fresh = false;
            }
            return state;
        }

        // Applies the script's commands to the objects, in document order; returns true when it deletes the database.
        private static bool Apply(List<OlapObject> state, XElement doc, bool fresh)
        {
            foreach (XElement command in doc.DescendantsAndSelf().Where(e => !e.Ancestors().Any(a => a.Name.LocalName == "ObjectDefinition")).ToList())
            {
                string verb = command.Name.LocalName;
                if (verb == "Create" || verb == "Alter")
                {
                    XElement def = Child(command, "ObjectDefinition")?.Elements().FirstOrDefault();
                    if (def == null)
                        throw new InvalidOperationException("The " + verb + " command has no object definition.");
                    if (def.Name.LocalName == "Database")
                    {
                        if (verb == "Create" && !fresh)
                            throw new InvalidOperationException("The '" + Value(def, "Name") + "' database already exists.");
                        state.Clear();
                        foreach (string kind in Kinds)
                            state.AddRange((Child(def, kind + "s")?.Elements() ?? Enumerable.Empty<XElement>()).Select(Read));
                    }
                    else if (Kinds.Contains(def.Name.LocalName))
                    {
                        OlapObject item = Read(def);
                        OlapObject old = state.FirstOrDefault(o => o.Kind == item.Kind && o.ID == item.ID);
                        if (verb == "Create" && old != null)
                            throw new InvalidOperationException("The '" + item.ID + "' " + item.Kind + " already exists.");
                        if (verb == "Alter" && old == null && (string)command.Attribute("AllowCreate") != "true")
                            throw new InvalidOperationException("The '" + item.ID + "' " + item.Kind + " was not found.");
                        state.Remove(old);
                        state.Add(item);
                    }
                }
                else if (verb == "Delete" || verb == "Process")
                {
                    // Process only checks that the named object is defined here and reads no data,
                    // whereas a real server loads the object's data from its sources when
                    // processing it.
                    XElement target = Child(command, "Object");
                    OlapObject item = Kinds.Select(k => new { Kind = k, ID = Value(target, k + "ID") }).Where(k => k.ID != null)
                        .Select(k => state.FirstOrDefault(o => o.Kind == k.Kind && o.ID == k.ID) ?? new OlapObject { Kind = k.Kind, ID = k.ID }).FirstOrDefault();
                    if (item == null && verb == "Delete")
                        return true;
                    if (item != null && !state.Contains(item))
                        throw new InvalidOperationException("The '" + item.ID + "' " + item.Kind + " was not found.");
                    if (verb == "Delete")
                        state.Remove(item);
                }
            }
            return false;
        }

        private static OlapObject Read(XElement def)
        {
            XElement dsv = Child(Child(def, "Source"), "DataSourceViewID") ?? def.Descendants().FirstOrDefault(e => e.Name.LocalName == "DataSourceViewID");
            return new OlapObject { Kind = def.Name.LocalName, ID = Value(def, "ID") ?? Value(def, "Name"), Name = Value(def, "Name") ?? Value(def, "ID"), DataSourceViewID = dsv?.Value };
        }

        private static XElement Child(XElement e, string name)
        {
            return e?.Elements().FirstOrDefault(x => x.Name.LocalName == name);
        }

        private static string Value(XElement e, string name)
        {
            return Child(e, name)?.Value;
        }

        private XElement Find(string nameOrId)
        {
            return Directory.GetFiles(dir, "*.db.xml").Select(f => XElement.Load(f)).FirstOrDefault(d =>
                string.Equals((string)d.Attribute("Name"), nameOrId, StringComparison.OrdinalIgnoreCase) || string.Equals((string)d.Attribute("ID"), nameOrId, StringComparison.OrdinalIgnoreCase));
        }

        private string FileOf(XElement db)
        {
            return Path.Combine(dir, Safe(((string)db.Attribute("ID")).ToLowerInvariant()) + ".db.xml");
        }

        private static string Safe(string name)
        {
            return string.Concat(name.Select(c => Path.GetInvalidFileNameChars().Contains(c) || c == ':' || c == '\\' ? '_' : c));
        }
    }
}

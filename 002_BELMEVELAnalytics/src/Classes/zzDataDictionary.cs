/*
 * Parses a data dictionary XML document into a tree of tables, their columns and indexes, and each
 * index's columns, and also gathers every column and index into flat lists on the root.
 * DataDictionaryClass creates the flat lists and then builds one DictTableClass per child of each
 * Tables element. Each table adds its columns and indexes both to its own lists and to the root's
 * lists. Attributes are read through DDHelper, which returns a default for a missing attribute
 * unless told to throw. Parse and attribute failures reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;        // XPathSelectElements

namespace BELMEVEL.Analytics.Classes
{
    /// <summary>
    /// Root of the tree: ddsTables keeps the tables in document order, while ddsColumns and
    /// ddsIndexes hold the columns and indexes of all tables in one sequence.
    /// </summary>
    internal class DataDictionaryClass
    {
        internal List<DictTableClass> ddsTables;
        internal List<DictColumnClass> ddsColumns;
        internal List<DictIndexClass> ddsIndexes;

        // Parse my Data Dictionary into readable classes
        internal DataDictionaryClass() { }
        /// <summary>
        /// Malformed XML makes XDocument.Parse throw, and a table without a Name attribute makes
        /// DDHelper throw; either exception leaves the constructor.
        /// </summary>
        internal DataDictionaryClass(string xmlInput)
        {
            try
            {
                XDocument ddsTree = XDocument.Parse(xmlInput);
                // Takes every child element of every Tables element at any depth, whatever the
                // child's element name.
                var tables = from table in ddsTree.Descendants("Tables").Elements() select table;
                // The flat lists must exist before any DictTableClass is built, because each table
                // constructor appends to them through its parent reference.
                ddsTables = new List<DictTableClass>();
                ddsColumns = new List<DictColumnClass>();
                ddsIndexes = new List<DictIndexClass>();
                foreach (XElement table in tables)
                    this.ddsTables.Add(new DictTableClass(table, this));
            }
            catch
            {
                throw;
            }
        }

    } // DataDictionaryClass

    internal class DictTableClass
    {
        internal DataDictionaryClass parentDD;
        internal string Name;
        internal string NameUpper;
        internal string InitialVersion;      // e.g. SL
        internal int RecordLength;
        internal int KeyLength;
        internal List<DictColumnClass> tabColumns;
        internal List<DictIndexClass> tabIndexes;

        internal DictTableClass() { }
        /// <summary>
        /// Name is required, so a missing Name attribute throws; the other table attributes fall
        /// back to empty or 0. InitialVersion is read from the FieldId attribute.
        /// </summary>
        internal DictTableClass(XElement tableNode, DataDictionaryClass parentObject)
        {
            try
            {
                parentDD = parentObject;

                // This table's data
                Name = DDHelper.AttrValue(tableNode, "Name", "", true);
                NameUpper = Name.ToUpper();
                InitialVersion = DDHelper.AttrValue(tableNode, "FieldId", "", true);
                RecordLength = DDHelper.AttrValue(tableNode, "RecordLength", 0);
                KeyLength = DDHelper.AttrValue(tableNode, "KeyLength", 0);

                // The columns in this table
                var columns = from column in tableNode.Descendants("Columns").Elements() select column;
                // Descendants finds Columns elements at any depth under this table, and every
                // child of each becomes a column.
                tabColumns = new List<DictColumnClass>();
                foreach (XElement column in columns)
                {
                    this.tabColumns.Add(new DictColumnClass(Name, column));
                    // A second DictColumnClass is built from the same node for the root list, so
                    // the table's entry and the root's entry are distinct objects with equal
                    // values.
                    parentDD.ddsColumns.Add(new DictColumnClass(Name, column));
                }

                // The indexes in this table
                var indices = from index in tableNode.Descendants("Indexes").Elements() select index;
                tabIndexes = new List<DictIndexClass>();
                foreach (XElement index in indices)
                {
                    this.tabIndexes.Add(new DictIndexClass(Name, index));
                    // As with columns, the root receives its own DictIndexClass instance,
                    // including its own list of index columns.
                    parentDD.ddsIndexes.Add(new DictIndexClass(Name, index));
                }

            }
            catch
            {
                throw;
            }

        }

    } // DictTableClass

    internal class DictColumnClass
    {
        internal string TableName;
        internal string Name;
        internal string NameUpper;
        internal string SafeName;           // SafeNName is [Column Name]
        internal string AlphaNumericDate; // e.g. "N/A" or "AlphaNumeric" or "MmDdYy" or "YyyyMmDd"
        internal string KeyFlag;           // e.g. "Y" or ""
        internal string DataType;          // e.g. "A" or "D" or "N"
        internal string InitialVersion;    // e.g. SL
        internal int KeyPosition;
        internal int Length;               // For Dates, length in bytes
        internal int Decimals;             // Decimal places (e.g. .2m)
        internal int Sequence;

        internal DictColumnClass() { }
        internal DictColumnClass(string parentName, XElement columnNode)
        {
            try
            {
                this.TableName = parentName;
                // Unlike a table name, a column name is optional: a missing attribute gives an
                // empty Name and NameUpper and a SafeName of "[]".
                this.Name = DDHelper.AttrValue(columnNode, "Name", "", false);
                NameUpper = Name.ToUpper();
                this.SafeName = "[" + this.Name + "]";
                this.AlphaNumericDate = DDHelper.AttrValue(columnNode, "AlphaNumericDate", "");
                this.KeyFlag = DDHelper.AttrValue(columnNode, "KeyFlag", "");
                this.DataType = DDHelper.AttrValue(columnNode, "DataType", "");
                this.InitialVersion = DDHelper.AttrValue(columnNode, "FieldId", "");
                this.KeyPosition = DDHelper.AttrValue(columnNode, "KeyPosition", 0);
                this.Length = DDHelper.AttrValue(columnNode, "Length", 0);
                this.Decimals = DDHelper.AttrValue(columnNode, "Decimals", 0);
                this.Sequence = DDHelper.AttrValue(columnNode, "Sequence", 0);
            }
            catch
            {
                throw;
            }
        }

    } // DictColumnClass

    internal class DictIndexClass
    {
        internal string TableName;
        internal string Name;
        internal string NameUpper;
        internal int KeyNumber;
        internal List<DictIndexColumnClass> indColumns;

        internal DictIndexClass() { }
        internal DictIndexClass(string parentName, XElement indexNode)
        {
            try
            {
                this.TableName = parentName;
                this.Name = DDHelper.AttrValue(indexNode, "Name", "", false);
                NameUpper = Name.ToUpper();
                this.KeyNumber = DDHelper.AttrValue(indexNode, "KeyNumber", 0);
                // Index columns are the children of any IndexColumns element beneath this index,
                // in document order.
                var indexColumns = from indexCol in indexNode.Descendants("IndexColumns").Elements() select indexCol;
                this.indColumns = new List<DictIndexColumnClass>();
                foreach (XElement column in indexColumns)
                    this.indColumns.Add(new DictIndexColumnClass(column));
            }
            catch
            {
                throw;
            }
        }

    } // DictIndexClass

    internal class DictIndexColumnClass
    {

        internal string Name;
        internal string NameUpper;
        internal int KeyPart;

        internal DictIndexColumnClass() { }
        internal DictIndexColumnClass(XElement columnNode)
        {
            try
            {
                this.Name = DDHelper.AttrValue(columnNode, "Name", "", false);
                NameUpper = Name.ToUpper();
                this.KeyPart = DDHelper.AttrValue(columnNode, "KeyPart", 0);
            }
            catch
            {
                throw;
            }
        }

    } // DictIndexColumnClass

    internal static class DDHelper
    {
        /// <summary>
        /// Returns the trimmed attribute text, or DefaultValue when the attribute is absent and
        /// FailIfNull is false; with FailIfNull true, an absent attribute throws. An attribute that
        /// is present but empty returns an empty string, not the default.
        /// </summary>
        internal static string AttrValue(XElement aElement, string AttrName, string DefaultValue, bool FailIfNull = false)
        {
            string retVal = DefaultValue;
            try
            {
                if (aElement.Attribute(AttrName) == null)
                {
                    if (FailIfNull)
                        throw new Exception(string.Format("Attribute '{0}' not found.", AttrName));
                }
                else retVal = aElement.Attribute(AttrName).Value.Trim();
                return retVal;
            }
            catch
            {
                throw;
            }

        }
        /// <summary>
        /// A present attribute is parsed with int.TryParse, so text such as "12a" yields 0 rather
        /// than DefaultValue, while an absent attribute yields DefaultValue. Text such as " 12 "
        /// parses to 12, because surrounding whitespace is allowed.
        /// </summary>
        internal static int AttrValue(XElement aElement, string AttrName, int DefaultValue, bool FailIfNull = false)
        {
            int retVal = DefaultValue;
            try
            {
                if (aElement.Attribute(AttrName) == null)
                {
                    if (FailIfNull)
                        throw new Exception(string.Format("Attribute '{0}' not found.", AttrName));
                }
                else int.TryParse(aElement.Attribute(AttrName).Value, out retVal);
                return retVal;
            }
            catch
            {
                throw;
            }

        }

    } // DDHelper

} // namespace

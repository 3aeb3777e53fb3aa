/*
 * Extension methods read trimmed text from an XElement as a string or an int, taken from the
 * element itself, a named child element, or a named attribute. Each one throws when the parent is
 * null and returns the given default when the child or attribute is missing, unless FailIfNull is
 * set, in which case it throws instead. The int readers also fall back to the default when the
 * text does not parse.
 */
using System;
using System.Xml.Linq;

namespace BELMEVEL.Analytics.Classes
{
	internal static class XElementExtensions
	{
		/// <summary>
		/// When AttrName is null, the parent's own text is read. Otherwise only its first direct
		/// child with that name is used, so deeper descendants are not found. A child that is
		/// present but empty gives "", not DefaultValue.
		/// </summary>
		internal static string ValueString(this XElement parent, XName AttrName = null, string DefaultValue = "", bool FailIfNull = false)
		{
			if(parent == null)
			{
				throw new ArgumentNullException("Parent element must not be null");
			}

			XElement element = null;

			if(AttrName == null)
			{
				element = parent;
			}
			else
			{
				element = parent.Element(AttrName);
			}

			string value = DefaultValue;
			if(element == null)
			{
				if(FailIfNull)
				{
					throw new Exception(string.Format("Element '{0}' not found.", AttrName));
				}
			}
			else
			{
				// Value joins the text of all nested elements, so an element that has children
				// yields their combined text, trimmed only at its two ends.
				value = element.Value.Trim();
			}

			return value;
		}

		/// <summary>
		/// Unlike ValueString, AttrName has no default here and its LocalName is read before any
		/// lookup, so an empty local name selects the parent itself.
		/// </summary>
		internal static int ValueInt(this XElement parent, XName AttrName, int DefaultValue = 0, bool FailIfNull = false)
		{
			if(parent == null)
			{
				throw new ArgumentNullException("Parent element must not be null");
			}

			XElement element = null;

			if(string.IsNullOrEmpty(AttrName.LocalName))
			{
				element = parent;
			}
			else
			{
				element = parent.Element(AttrName);
			}

			int value = DefaultValue;
			if(element == null)
			{
				if(FailIfNull)
				{
					throw new Exception(string.Format("Element '{0}' not found.", AttrName));
				}
			}
			else
			{
				// If TryParse fails, value is reset to DefaultValue. With DefaultValue 5, a
				// missing element, "12a" or an empty element all give 5.
				if(!int.TryParse(element.Value.Trim(), out value))
				{
					value = DefaultValue;
				}
			}

			return value;
		}

		internal static string AttributeValueString(this XElement parent, XName AttrName, string DefaultValue = "", bool FailIfNull = false)
		{
			if(parent == null)
			{
				throw new ArgumentNullException("Parent element must not be null");
			}

			// Attribute gives null only when the name is absent, and only that case leads to
			// DefaultValue or the FailIfNull exception. An attribute that is present but empty
			// gives "".
			XAttribute attr = parent.Attribute(AttrName);

			string value = DefaultValue;
			if(attr == null)
			{
				if(FailIfNull)
				{
					throw new Exception(string.Format("Attribute '{0}' not found.", AttrName));
				}
			}
			else
			{
				value = attr.Value.Trim();
			}

			return value;
		}

		internal static int AttributeValueInt(this XElement parent, XName AttrName, int DefaultValue = 0, bool FailIfNull = false)
		{
			if(parent == null)
			{
				throw new ArgumentNullException("Parent element must not be null");
			}

			XAttribute attr = parent.Attribute(AttrName);

			int value = DefaultValue;
			if(attr == null)
			{
				if(FailIfNull)
				{
					throw new Exception(string.Format("Attribute '{0}' not found.", AttrName));
				}
			}
			else
			{
				// As in ValueInt, unparsable text gives DefaultValue. For example, " 42 "
				// gives 42 after trimming.
				if(!int.TryParse(attr.Value.Trim(), out value))
				{
					value = DefaultValue;
				}
			}

			return value;
		}

	}
}

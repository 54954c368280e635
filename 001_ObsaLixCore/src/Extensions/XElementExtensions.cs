/*
 * LINQ to XML helpers that read an optional child's text, build dotted names, and insert or rename
 * attributes while keeping their order.
 */
namespace ObsaLix.Core.Extensions
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Xml.Linq;

	public static class XElementExtensions
	{
		public static string TryGetElementValue(this XElement self, string elementName, string defaultValue = null)
		{
			XElement element = self.Element(elementName);

			return (element != null) ? element.Value : defaultValue;
		}

		public static String PrefixWithParentNodeName(this XElement self, string name)
		{
			if (self == null)
			{
				throw new ArgumentNullException("self");
			}

			if (name == null)
			{
				throw new ArgumentNullException("name");
			}

			// Split always yields at least one segment, so the dot is always added: element
			// "Grid.Row" with name "Span" gives "Row.Span".
			string nodePrefix = self.Name.LocalName.Split('.').LastOrDefault();

			return nodePrefix + (nodePrefix != null ? "." : "") + name;
		}

		public static void AddAfterSelf(this XAttribute self, XAttribute value)
		{
			if (self == null)
			{
				throw new ArgumentNullException("self");
			}

			if (value == null)
			{
				throw new ArgumentNullException("value");
			}

			if (self.Parent == null)
			{
				throw new ArgumentException("Attribute does not belong to any element.");
			}

			// The attribute list is copied, the new attribute is placed right after self, and the
			// parent's whole attribute set is replaced.
			var parent = self.Parent;
			var attributes = new List<XAttribute>(parent.Attributes());
			int thisAttributeIndex = attributes.IndexOf(self);
			attributes.Insert(thisAttributeIndex + 1, value);
			parent.ReplaceAttributes(attributes);
		}

		public static void Rename(this XAttribute self, string name)
		{
			// The new attribute is added before the old one is removed, so it takes the same
			// position; self must belong to an element.
			XAttribute newAttribute = new XAttribute(name, self.Value);

			// insert new attribute after this one.
			self.AddAfterSelf(newAttribute);

			// Now get rid of this one!
			self.Remove();
		}
	}
}

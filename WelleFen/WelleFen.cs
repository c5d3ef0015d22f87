using System;
using System.Runtime.InteropServices;
using System.Xml;
using System.Text;
using System.IO;
using System.Collections;
using System.Collections.Specialized;
using System.Data;
using System.Data.SqlClient;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory; // needs System.DirectoryServices.dll
using System.Drawing.Imaging;
using System.Management;                        // needs Management.dll
using System.Reflection;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Windows.Forms;

namespace WelleFen
{
	/* ##########################################################################################
	 *								Utility Classes
	 * ########################################################################################## */
	
	/// <summary>
	/// This class is a collection of static string utility methods.
	/// </summary>
	public class StringUtilities
	{
		/*################################# Utility Methods #################################*/
		/// <summary>
		/// If the first value is null, return the second. Otherwise return the first.
		/// </summary>
		public static string IsNull(string val, string nullVal)
		{
			if (val == null) return nullVal;
			return val;
		}

		/// <summary>
		/// Done so that I can right align report columns.
		/// </summary>
		public static void RightAlignText(StringWriter writer, string text, int maxlength, params string[] more)
		{
			writer.Write(RightAlignText(text, maxlength, more));
		}
		/// <summary>
		/// Done so that I can right align report columns.
		/// </summary>
		public static void RightAlignText(StringBuilder html, string text, int maxlength, params string[] more)
		{
			html.Append(RightAlignText(text, maxlength, more));
		}
		/// <summary>
		/// Done so that I can right align report columns.
		/// </summary>
		public static string RightAlignText(string text, int maxlength, params string[] more)
		{
			StringBuilder html = new StringBuilder(256);

			// With a maxlength of zero or less the text itself is left out and only the extra
			// strings are written.
			if (maxlength > 0)
			{
				if (maxlength < text.Length)
				{
					html.Append(text.Substring(0, maxlength));
				}
				else
				{
					// Spaces are put in front up to maxlength; for example "42" with maxlength 5
					// gives "   42". Text longer than the width is cut from the right, keeping its
					// start.
					for (int i = text.Length; i < maxlength; i ++)
						html.Append(" ");
					html.Append(text);
				}
			}

			foreach (string text2 in more)
				html.Append(text2);

			return html.ToString();
		}

		/// <summary>
		/// Used for left aligning text (to line up page columns).
		/// </summary>
		public static void LeftAlignText(StringBuilder html, string text, int maxlength)
		{
			html.Append(LeftAlignText(text, maxlength));
		}
		/// <summary>
		/// Used for left aligning text (to line up page columns).
		/// </summary>
		public static string LeftAlignText(string text, int maxlength)
		{
			// A negative maxlength makes Substring throw.
			if (maxlength < text.Length)
				return text.Substring(0, maxlength);

			int len = text.Length;
			// Pads until the length equals maxlength; for example "ab" with maxlength 4 gives "ab
			// ".
			while (len ++ != maxlength)
				text += " ";

			return text;
		}

		/// <summary>
		/// Splits a camel-cased name into separate words.
		/// </summary>
		public static string FormatObjectName (string name)
		{
			char prevC = char.MinValue;
			StringBuilder output = new StringBuilder("", name.Length * 2);
			for (int i = 0; i < name.Length; i ++)
			{
				char letter = name[i];

				// A capital following another capital is not split, so "HTMLPage" becomes
				// "HTMLPage" while "OrderDate" becomes "Order Date".
				if (! char.IsUpper(prevC) && char.IsUpper(letter) && i > 0)
					output.Append(" ");
				output.Append(letter);

				prevC = letter;
			}

			// These replacements apply anywhere in the text, not only to whole words, so "Bypass"
			// becomes "bypass".
			output.Replace("With", "with");
			output.Replace("By", "by");
			output.Replace("For", "for");
			output.Replace("Of", "of");
			output.Replace("_", " ");

			return output.ToString();
		}

		/// <summary>
		/// Converts "X" -> "Xs", "us" -> "uses", and "y" -> "ies".
		/// </summary>
		public static string MakePlural(string val)
		{
			if (val.EndsWith("us")) val += "es";
			else
			{
				int place = val.Length - 1;
				if (place >= 0)
				{
					// A word ending in "y" always becomes "ies", so "day" turns into "daies"; an
					// empty string stays empty.
					if (val.EndsWith("y"))
						val = val.Substring(0, place) + "ies";
					else
						val += 's';
				}
			}
			return val;
		}

		/// <summary>
		/// Removes all characters between and including p_tPrefix and p_tSuffix.
		/// If the prefix or suffix are not found, it then removes nothing at the beginning or end,
		/// respectively.
		/// </summary>
		public static string StripPrefixSuffixFromString (string p_tPrefix, string p_tString,
			string p_tSuffix)
		{
			int iPos1 = p_tString.ToLower().IndexOf (p_tPrefix.ToLower()); 
			// The minus one makes iPos2 the last character kept before the suffix; for example
			// prefix "[" and suffix "]" on "x[abc]y" keep positions 2 to 4 and give "abc".
			int iPos2 = p_tString.ToLower().LastIndexOf (p_tSuffix.ToLower()) - 1;
			// The comparison is case-insensitive but the original casing is kept; when the suffix
			// is found before the prefix, the whole trimmed string is returned.
			if (iPos1 < 0) iPos1 = 0; else iPos1 += p_tPrefix.Length;
			if (iPos2 < 0) iPos2 = p_tString.Length - 1;
			if (iPos2 >= iPos1)
				return p_tString.Substring (iPos1, iPos2 - iPos1 + 1).Trim();
			return p_tString.Trim();
		}
		public static string ValueEncode (string p_tBefore)
		{
			// can't have a " in an XML value
			return p_tBefore.Replace ("\"", "&quot;");
		}

		public static string RemoveNonAlphaNumericCharacters(string p_tX)
		{
			StringBuilder theBuilder = new StringBuilder(p_tX.Length);

			foreach (char character in p_tX.ToCharArray())
			{
				if (char.IsLetterOrDigit(character))
					theBuilder.Append(character);
			}

			return theBuilder.ToString();
		}

		public static string GetNodeAttributeValueString (XmlNode p_oNode, string p_tAttribute)
		{
			string value = "";
			if (p_oNode != null)
			{
				XmlAttribute theAttribute = p_oNode.Attributes [p_tAttribute];
				if (theAttribute != null) value = theAttribute.Value;
			}
			return value;
		}
		public static bool GetNodeAttributeValueBool (XmlNode p_oNode, string p_tAttribute)
		{
			bool value = false;
			if (p_oNode != null)
			{
				XmlAttribute theAttribute = p_oNode.Attributes [p_tAttribute];
				// Convert.ToBoolean accepts only "True" or "False" in any case, with surrounding
				// spaces; other text throws a FormatException.
				if (theAttribute != null) value = Convert.ToBoolean (theAttribute.Value);
			}
			return value;
		}
		public static int GetNodeAttributeValueInt32 (XmlNode p_oNode, string p_tAttribute)
		{
			int value = 0;
			if (p_oNode != null)
			{
				XmlAttribute theAttribute = p_oNode.Attributes [p_tAttribute];
				// A value that is not an integer throws a FormatException; a missing attribute
				// gives 0.
				if (theAttribute != null) value = Convert.ToInt32 (theAttribute.Value);
			}
			return value;
		}

		public static string Left (string p_tValue, int p_iLength)
		{
			if (p_tValue.Length > p_iLength)
				return p_tValue.Substring (0, p_iLength);
			return p_tValue;
		}

		/// <summary>
		/// Replaces the end-of-line, tab, CR characters with a space. 
		/// Good for making notes friendly for a single-line note window.
		/// </summary>
		/// <param name="note">Note that you want cleaned.</param>
		/// <param name="iMaxLength">Will truncate.</param>
		/// <returns>The cleaned note.</returns>
		public static string CleanNote(string note, int iMaxLength)
		{
			// Truncation runs before cleaning; since each replaced character stays one character,
			// the result never exceeds iMaxLength.
			return CleanNote(note.Length <= iMaxLength ? note : note.Substring(0, iMaxLength) );
		}
		/// <summary>
		/// Replaces the end-of-line, tab, CR characters with a space. Good for making notes friendly for a single-line note window.
		/// </summary>
		/// <param name="note">Note that you want cleaned.</param>
		/// <returns>The cleaned note.</returns>
		public static string CleanNote(string note)
		{
			int nextIndex;
			int lastIndex = -1;

			StringBuilder newNote = new StringBuilder("", note.Length);
			nextIndex = note.IndexOfAny(new Char[] {'\n', '\t', '\r'}, lastIndex + 1);
			while (nextIndex >= 0)
			{
				// Each control character becomes one space, so "a\r\nb" becomes "a  b" with two
				// spaces and the length never changes.
				newNote.Append(note.Substring(lastIndex + 1, nextIndex - lastIndex - 1));
				newNote.Append(' ');
				lastIndex = nextIndex;

				nextIndex = note.IndexOfAny(new Char[] {'\n', '\t', '\r'}, lastIndex + 1);
			}
			// When no control characters are found the input is returned as it is, without the
			// builder copy.
			if (lastIndex == -1) return note;

			newNote.Append(note.Substring(lastIndex + 1, note.Length - lastIndex - 1));
			return newNote.ToString();
		}

		/// <summary>
		/// Removes the following values from the parameter string: <> : / \ | "
		/// </summary>
		/// <param name="fileName">File name to cleanup.</param>
		/// <returns>Cleaned up file name.</returns>
		public static string CleanFileName(string fileName)
		{
			return Clean(fileName, @"<>:""/\|");
		}
		/// <summary>
		/// This method replaces the forbidden characters in val with nothing and returns the new string.
		/// </summary>
		public static string Clean(System.String val, string forbidden)
		{
			// The quick scan skips the rebuild when nothing is forbidden, returning the same
			// string.
			if (val.IndexOfAny(forbidden.ToCharArray()) >= 0)
			{
				StringBuilder newVal = new StringBuilder();
				foreach (char ch in val.ToCharArray())
					if (forbidden.IndexOf(ch) < 0)
						newVal.Append(ch);
				val = newVal.ToString();
			}

			return val;
		}
		/// <summary>
		/// if the last character of val is not char end, append it to val.
		/// </summary>
		/// <param name="val">the string to check</param>
		/// <param name="end">the character that val is guaranteed to end with</param>
		/// <returns>val</returns>
		public static string InsureLastChar(string val, char end)
		{
			if (val.Length > 0 && val[val.Length - 1] != end)
				val += end;
			return val;
		}
		/// <summary>
		/// if the first character of val is not char begin, prepend it to val.
		/// </summary>
		/// <param name="val">the string to check</param>
		/// <param name="begin">the character that val is guaranteed to begin with</param>
		/// <returns>val</returns>
		public static string InsureFirstChar(string val, char begin)
		{
			if (val.Length > 0 && val[0] != begin)
				val = begin + val;
			return val;
		}
		/// <summary>
		/// if the last character of val is char end, remove it.
		/// </summary>
		/// <param name="val">the string to check</param>
		/// <param name="end">the character that val is guaranteed not to end with</param>
		/// <returns>val</returns>
		public static string InsureLastCharNot(string val, char end)
		{
			if (val.Length > 0 && val[val.Length - 1] == end)
				val = val.Substring(0, val.Length - 1);
			return val;
		}
		/// <summary>
		/// if the first character of val is char begin, remove it.
		/// </summary>
		/// <param name="val">the string to check</param>
		/// <param name="begin">the character that val is guaranteed to not begin with</param>
		/// <returns>val</returns>
		public static string InsureFirstCharNot(string val, char begin)
		{
			if (val.Length > 0 && val[0] == begin)
				val = val.Substring(1);
			return val;
		}

		/// <summary>
		/// XML parsing function. Use for grabbing XML attributes. Handles errors.
		/// </summary>
		/// <param name="node">Node that contains the requested attribute.</param>
		/// <param name="attribute">The requested attribute.</param>
		/// <param name="required">Determines whether to append an error to the error string if the attribute is not found.</param>
		/// <param name="defaultValue">String to set to the out parameter if the attribute is not found.</param>
		/// <param name="parseErrors">StringBuilder object to which an error message is appended if the attribute is not found.</param>
		/// <param name="val">Retrieved value.</param>
		/// <returns>True if the attribute is found. False otherwise.</returns>
		public static bool GetAttributeValue(XmlNode node, string attribute, bool required, string defaultValue, StringBuilder parseErrors, out string val)
		{
			XmlNode attributeNode = node.Attributes.GetNamedItem(attribute);

			if (attributeNode == null)
			{
				// The error is recorded only when the attribute is required and a builder is
				// given; a missing optional attribute just returns the default.
				if (required) if (parseErrors != null) parseErrors.Append("XML parsing error. Node " + node.Name + " does not contain attribute " + attribute + "." + Environment.NewLine);
				val = defaultValue;
				return false;
			}

			val = attributeNode.Value;
			return true;
		}
		/// <summary>
		/// XML parsing function. Use for grabbing XML attributes. Handles errors.
		/// </summary>
		/// <param name="node">Node that contains the requested attribute.</param>
		/// <param name="attribute">The requested attribute.</param>
		/// <param name="required">Determines whether to append an error to the error string if the attribute is not found.</param>
		/// <param name="defaultValue">String to set to the out parameter if the attribute is not found.</param>
		/// <param name="parseErrors">StringBuilder object to which an error message is appended if the attribute is not found.</param>
		/// <param name="val">Retrieved value.</param>
		/// <returns>True if the attribute is found. False otherwise.</returns>
		public static bool GetAttributeValue(XmlNode node, string attribute, bool required, bool defaultValue, StringBuilder parseErrors, out bool val)
		{
			// When the attribute is missing, the out value stays at defaultValue and no parse is
			// tried.
			bool ret = GetAttributeValue(node, attribute, required, defaultValue.ToString(), parseErrors, out string value);
			val = defaultValue;

			if (ret)
			{
				try
				{
					val = bool.Parse(value);
				}
				catch
				{
					// parseErrors must not be null here, although the string overload tolerates a
					// null one.
					parseErrors.Append("XML parsing error. Boolean cannot be parsed from " + value + " in node " + node.Name + ", attribute " + attribute +  "." + Environment.NewLine);
					ret = false;
				}
			}
			return ret;
		}

		/// <summary>
		/// XML parsing function. Use for grabbing nodes from a parent node. Handles errors.
		/// </summary>
		/// <param name="parent">Parent from which we're retrieving the child.</param>
		/// <param name="nodeName">Name of the child.</param>
		/// <param name="required">Determines whether to append an error to the error string if the attribute is not found.</param>
		/// <param name="parseErrors">StringBuilder object to which an error message is appended if the attribute is not found.</param>
		/// <param name="node">Child node if found.</param>
		/// <returns>True if the attribute is found. False otherwise.</returns>
		public static bool GetNode(XmlNode parent, string nodeName, bool required, StringBuilder parseErrors, out XmlNode node)
		{
			// nodeName is an XPath expression, so a plain name matches only a direct child.
			node = parent.SelectSingleNode(nodeName);

			if (node == null)
			{
				if (required)
					parseErrors.Append("XML parsing error. Node " + nodeName + " could not be found." + Environment.NewLine);
				return false;
			}

			return true;
		}
		/// <summary>
		/// This function basically does ToString(), but it is fitted for converting objects to JavaScript values.
		/// </summary>
		/// <param name="obj">Object to be converted to JavaScript.</param>
		/// <returns>String representation of object that is valid JavaScript.</returns>
		public static string ToJavaScriptObjectNotation(object obj)
		{
			bool wroteSomething = false;
			StringBuilder sbJSON = new StringBuilder("{");
			Type objType = obj.GetType();

			foreach (FieldInfo fld in objType.GetFields (BindingFlags.Public | BindingFlags.Instance))
			{
				sbJSON.Append("\"" + fld.Name + "\" : ");
				GetFieldOrPropertyValue (ref sbJSON, fld.GetValue (obj));
				sbJSON.Append(", ");
				wroteSomething = true;
			}
			foreach (PropertyInfo prop in objType.GetProperties (BindingFlags.Public | BindingFlags.Instance))
			{
				if (prop.CanRead)
				{
					sbJSON.Append("\"" + prop.Name + "\" : ");
					GetFieldOrPropertyValue(ref sbJSON, prop.GetValue (obj, null));
					sbJSON.Append(", ");
					wroteSomething = true;
				}
			}
			// Two characters are cut to drop the trailing ", "; the flag stops this on an object
			// with nothing written, which would otherwise remove the opening brace.
			if (wroteSomething) // Remove the last ", "
				sbJSON.Length -= 2;
			sbJSON.Append("}");

			return sbJSON.ToString();
		}
		private static void GetFieldOrPropertyValue(ref StringBuilder sbJSON, object value)
		{
			// A null field or property value is written as null before GetType is called.
			if (value == null)
			{
				sbJSON.Append("null");
				return;
			}
			Type fieldType = value.GetType();
			if (fieldType == typeof(DateTime))
			{
				// The epoch is parsed with the current culture and both times are taken as
				// unzoned, so the milliseconds come from the plain difference with no time zone
				// shift.
				TimeSpan ts = (DateTime)value - DateTime.Parse("1/1/1970");
				sbJSON.Append("new Date(" + ts.TotalMilliseconds.ToString() + ")");
			}
			else if (fieldType == typeof(string))
			{
				sbJSON.Append("\"");
				sbJSON.Append(EscapeStringForJavaScript ((string)value));
				sbJSON.Append("\"");
			}
			else if (fieldType == typeof(Int16) || fieldType == typeof(Int32) ||
				fieldType == typeof(Int64) || fieldType == typeof(decimal) ||
				fieldType == typeof(double) || fieldType == typeof(float))
			{
				sbJSON.Append ("new Number(" + value.ToString() + ")");
			}
			else if (fieldType.IsArray)
			{
				bool useComma = false;
				sbJSON.Append("[");
				foreach (object val in ((Array)value))
				{
					GetFieldOrPropertyValue (ref sbJSON, val);
					sbJSON.Append(", ");
					useComma = true;
				}
				if (useComma) sbJSON.Length -= 2;
				sbJSON.Append("]");
			}
			else if (value is Enum)
			{
				// Enums are written as their underlying number, for example a member with value 2
				// gives new Number(2).
				sbJSON.Append("new Number(" + Convert.ToInt64(value).ToString() + ")");
			}
			else if (fieldType == typeof(bool))
			{
				sbJSON.Append("new Boolean(" + value.ToString().ToLower() +")");
			}
			else
			{
				// Other types are written bare without quotes, so their ToString text must already
				// be a valid script expression.
				sbJSON.Append(EscapeStringForJavaScript(value.ToString()));
			}
		}
		/// <summary>
		/// The backslash must be doubled first; doing it later would double the backslashes the
		/// other replacements add.
		/// </summary>
		private static string EscapeStringForJavaScript(string input)
		{
			input = input.Replace("\\", "\\\\");
			input = input.Replace("\b", "\\b");
			input = input.Replace("\t", "\\t");
			input = input.Replace("\n", "\\n");
			input = input.Replace("\f", "\\f");
			input = input.Replace("\r", "\\r");
			input = input.Replace("\"", "\\\"");
			return input;
		}
	}

	/* ##########################################################################################
	 *								Public Classes
	 * ########################################################################################## */

	/// <summary>
	/// Serializable class that wraps a nullable bool. 
	/// </summary>
	[Serializable]
	public class TriState : ISerializable
	{
		/// <summary>
		/// Holds a boxed bool or DBNull.Value; IsNull treats anything that is not a bool as null.
		/// </summary>
		internal object m_oValue;

		/// <summary>
		/// Used by deserialization; Value is read only when IsNull is false.
		/// </summary>
		private TriState ( SerializationInfo info, StreamingContext context )
		{
			if (info.GetBoolean("IsNull")) this.m_oValue = System.DBNull.Value;
			else this.m_oValue = info.GetBoolean("Value");
		}
		/// <summary>
		/// Negative means false, positive true and zero null, so for example -5 gives false.
		/// </summary>
		public TriState (Int32 val)
		{
			if (val < 0) m_oValue = false;
			else if (val > 0) m_oValue = true;
			else m_oValue = System.DBNull.Value;
		}

		/// <summary>
		/// Value is written as false when null so the reading constructor always finds both
		/// entries.
		/// </summary>
		public void GetObjectData ( SerializationInfo info, StreamingContext context )
		{
			// Declare a bool value:
			bool isNull = ! (m_oValue is bool);

			// Store whether the value is null as IsNull
			info.AddValue("IsNull", isNull);

			// Store the bool value as Value
			info.AddValue("Value", (isNull)?false:(bool)m_oValue);
		}

		public void CopyTo (TriState target)
		{
			target.m_oValue = m_oValue;
		}

		public TriState(object val) {Value = val;}
		public TriState(bool val) {Value = val;}
		public TriState() {this.m_oValue = System.DBNull.Value;}

		public static TriState Null {get {return new TriState();}}
		public static TriState False {get {return new TriState(false);}}
		public static TriState True {get {return new TriState(true);}}
		public static TriState RaiseIfTrueS(bool val)
		{
			TriState ret = new TriState();
			ret.RaiseIfTrue(val);
			return ret;
		}

		public object Value
		{
			get {return m_oValue;}
			// Any int above zero counts as true and zero or below as false, while strings map only
			// "0" and "1"; every other value becomes null.
			set
			{
				if (value is bool) m_oValue = value;
				else if (value is int) m_oValue = ((int)value > 0);
				else if (value == null || System.DBNull.Value.Equals(value)) m_oValue = System.DBNull.Value;
				else if (value.ToString() == "0") m_oValue = false;
				else if (value.ToString() == "1") m_oValue = true;
				else
				{
					m_oValue = System.DBNull.Value;
				}
			}
		}
		public bool IsTrue()
		{
			return (m_oValue is bool && (bool)m_oValue);
		}
		public bool IsFalse()
		{
			return (m_oValue is bool && ! (bool)m_oValue);
		}
		public void SetToNull()
		{
			m_oValue = System.DBNull.Value;
		}
		public bool IsNull()
		{
			if (m_oValue is bool) return false;
			return true;
		}
		public void Lower()
		{
			m_oValue = false;
		}
		public void Raise()
		{
			m_oValue = true;
		}
		public void RaiseIfTrue(bool val)
		{
			if (val) m_oValue = true;
		}
		public void RaiseIfFalse(bool val)
		{
			if (!val) m_oValue = true;
		}
		public void LowerIfTrue(bool val)
		{
			if (val) m_oValue = false;
		}
		public void LowerIfFalse(bool val)
		{
			if (!val) m_oValue = false;
		}

		public bool Equals(TriState val)
		{
			// DBNull.Value is a single instance, so two null states compare equal; val must not be
			// null.
			return object.Equals(m_oValue, val.Value);
		}

		public static TriState Read(IDataReader reader, int ordinal)
		{
			if (reader.IsDBNull(ordinal)) return Null;
			return new TriState(reader.GetBoolean(ordinal));
		}

		public override string ToString()
		{
            if (m_oValue is bool) return m_oValue.ToString();
			return "NULL";
		}
		public string ToString(string nullString)
		{
            if (m_oValue is bool) return m_oValue.ToString();
			return nullString;
		}
	}


	
	/// <summary>
	/// Defines common web page utilities
	/// </summary>
	public class WebUtilities
	{
		/// <summary>
		/// This method throws an error if id is null in form. It returns form[id] otherwise.
		/// This is a utility function to facilitate program debugging.
		/// </summary>
		public static string GetElementValueThrowErrorIfNull(System.Collections.Specialized.NameValueCollection form, string id)
		{
			string retVal = form[id];
			// A missing field throws, while a field posted empty returns an empty string.
			if (retVal == null) throw new System.ApplicationException("form[" + id + "] was null.");
			return retVal;
		}
		/// <summary>
		/// This method fills an &lt;INPUT TYPE=HIDDEN&gt; with the specified key and val for id and value, respectively.
		/// </summary>
		public static void AppendHiddenTextBox(StringBuilder html, string id, string val)
		{
			html.Append("<INPUT type='hidden' name='");
			html.Append(id);
			html.Append("' id='");
			html.Append(id);
			html.Append("' value='");
			html.Append(HttpUtility.HtmlEncode(val));
			html.Append("'>\n");
		}
		/// <summary>
		/// Builds a string that can be used to fill a select element with items.
		/// </summary>
		public static string FillOptionsForSelect(IListItem[] items, NullableInt key)
		{
			return FillOptionsForSelect(items, key, null, null);
		}
		/// <summary>
		/// Builds a string that can be used to fill a select element with items.
		/// </summary>
		public static string FillOptionsForSelect(IListItem[] items, NullableInt key, string noneKey, string noneText)
		{
			StringBuilder sb = new StringBuilder(512);

			FillOptionsForSelect(sb, items, key, noneKey, noneText);

			return sb.ToString();
		}
		/// <summary>
		/// Fills a StringBuilder with the options for a dropdown.
		/// </summary>
		public static void FillOptionsForSelect(StringBuilder html, IListItem[] items, NullableInt key)
		{
			FillOptionsForSelect(html, items, key, null, null);
		}
		public static void FillOptionsForSelect(System.Web.UI.WebControls.ListItemCollection selectItems, IListItem[] items, NullableInt key)
		{
			FillOptionsForSelect(selectItems, items, key, null, null);
		}
		public static void FillOptionsForSelect(System.Web.UI.WebControls.ListItemCollection selectItems, IListItem[] items, NullableInt key, string noneKey, string noneText)
		{
			if (noneText != null)
			{
				System.Web.UI.WebControls.ListItem li = new System.Web.UI.WebControls.ListItem(noneText, noneKey);
				// The none entry is selected only when key is null, so at most one of it and the
				// matching item is selected.
				li.Selected = key.IsNull;
				selectItems.Add(li);
			}
			foreach (IListItem l in items)
			{
				System.Web.UI.WebControls.ListItem li = new System.Web.UI.WebControls.ListItem (l.Text, l.Key.ToString());
				li.Selected = key.Equals(l.Key);
				selectItems.Add(li);
			}
		}
		/// <summary>
		/// Fills a StringBuilder with the options for a dropdown.
		/// </summary>
		public static void FillOptionsForSelect(StringBuilder html, IListItem[] items, string noneKey, string noneText)
		{
			FillOptionsForSelect(html, items, NullableInt.Null, noneKey, noneText);
		}
		/// <summary>
		/// Fills a StringBuilder with the options for a dropdown.
		/// </summary>
		public static void FillOptionsForSelect(StringBuilder html, IListItem[] items, NullableInt key, string noneKey, string noneText)
		{
			FillOptionsForSelect(html, items, key, noneKey, noneText, new StringReturnStringDelegate(HttpUtility.HtmlEncode));
		}
		public static void FillOptionsForSelect (StringBuilder html, IListItem[] items, NullableInt key, string noneKey, string noneText, StringReturnStringDelegate fnTransform)
		{
			WelleFen.Debug.AssertIfNull (html, "html");
			WelleFen.Debug.AssertIfNull (items, "items");
			WelleFen.Debug.AssertIfNull (key, "key");
			int iCount = 0;
			if (noneText != null)
			{
				html.Append ("<OPTION value=\"");
				// noneKey is written raw, while noneText goes through fnTransform.
				html.Append(noneKey);
				html.Append ("\" ");
				html.Append (">");
				html.Append (fnTransform(noneText));
				html.Append ("</OPTION>");
				iCount ++;
			}

			foreach (IListItem t in items)
			{
				// The value is written without quotes, so it only works for keys whose text has no
				// spaces or quotes, such as numbers.
				html.Append ("<OPTION value=");
				html.Append (t.Key.ToString());
				// The selected mark is never put on the first option written, because the page
				// script selects the first one by default; with no none entry the first item can
				// therefore never be marked.
				if (iCount > 0 && key.Equals (t.Key)) html.Append (" selected"); // for the library script, the first one is selected by default
				html.Append (" >");
				html.Append (fnTransform (t.Text));
				html.Append ("</OPTION>");
				iCount ++;
			}
		}
		/// <summary>
		/// Writes the options for a dropdown to an HtmlTextWriter.
		/// </summary>
		public static void FillOptionsForSelect(HtmlTextWriter html, IListItem[] items)
		{
			foreach (IListItem t in items)
			{
				html.Write("<OPTION value=");
				html.Write(t.Key.ToString());
				html.Write(" >");
				html.Write (HttpUtility.HtmlEncode(t.Text));
				html.Write("</OPTION>");
			}
		}
		/// <summary>
		/// Fills a StringBuilder with the options for a dropdown.
		/// </summary>
		public static void FillOptionsForSelect(StringBuilder html, IListItem[] items)
		{
			foreach (IListItem t in items)
			{
				html.Append("<OPTION value=");
				html.Append(t.Key.ToString());
				html.Append(" >");
				html.Append(HttpUtility.HtmlEncode(t.Text));
				html.Append("</OPTION>");
			}
		}
		/// <summary>
		/// Calls equivalent \escape() and then escapes "\", ""\"", "#", and "&amp;" for JScript values
		/// </summary>
		public static string JscriptUrlEncode (string p_tBefore)
		{
			// UrlEncode already escapes the ampersand, quotes and backslash, so the later
			// replacements act only on characters that survive it.
			return HttpUtility.UrlEncode (p_tBefore)
				.Replace ("#", "%23")
				.Replace ("\\", "\\\\")
				.Replace ("\"", "\\\"")
				.Replace ("&", "%38")
				.Replace ("'", "\\'");
		}
		public static string UrlEncode (string p_tBefore)
		{
			return HttpUtility.UrlEncode (p_tBefore)
				.Replace ("#", "%23")
				.Replace ("\\", "\\\\")
				.Replace ("\"", "%22")
				.Replace ("&", "%38")
				.Replace ("'", "%27");
		}
		/// <summary>
		/// Calls equivalent \escape() and then escapes "'" for JScript values
		/// </summary>
		public static string JscriptHtmlEncode (string p_tBefore)
		{
			// HtmlEncode turns double quotes into entities first, so the double-quote replacement
			// after it only applies to any quote left unencoded.
			return HttpUtility.HtmlEncode (p_tBefore).Replace ("\"", "\\\"").Replace ("'", "\\'").Replace ("\n", " ");
		}
		public static string JscriptEncode3 (string p_tBefore)
		{
			// Quotes become hex escapes rather than backslash escapes; for example it's becomes
			// it\x27s, which is safe inside either quote style.
			return p_tBefore.Replace ("\\", "\\\\").Replace ("\"", "\\x22").Replace ("'", "\\x27").Replace ("\n", " ").Replace ("\r", " ");
		}
	}

	/// <summary>
	/// Used with DataGridHTML
	/// </summary>
	public class DataGridHTMLColumn
	{
		public string Column = "";
		public bool NoWrap = true;
	}

	/// <summary>
	/// Used to dump a DataTable in HTML.
	/// </summary>
	public class DataGridHTML
	{
		//// required fields
		public System.Data.DataTable Table = null;
		// optional fields
		public string Caption = "";
		public string HeaderClass = "";
		public string ItemClass = "";
		public string ItemClassAlt = "";
		public string FnOpen = "";
		public string OpenButtonSrc = "";
		public string TableClass = "";
		public DataGridHTMLRenderFunctionEnum RenderFunction = DataGridHTMLRenderFunctionEnum.EntireTable;
		public string TableID = "";
		//// end of optional fields
		public ArrayList RowAttributes = new ArrayList();
		public ArrayList IgnoreColumns = new ArrayList();
		private ArrayList m_oColumns = new ArrayList();
		private DataColumn m_oIDColumn = null;
		private Hashtable m_oHeaderKeyedByColumn = new Hashtable();

		public DataGridHTML()
		{
		}
		/// <param name="renderFunction">One of the two rendering functions from DataGridHTMLRenderFunctionEnum.</param>
		/// <param name="tableID">This table name that is hidden from the user</param>
		public DataGridHTML (DataGridHTMLRenderFunctionEnum renderFunction, DataTable table, string tableID)
		{
			Table = table;
			TableID = tableID;
			RenderFunction = renderFunction;
		}
		/// <summary>
		/// IDColumn should always be the first column listed in the SELECT clause of the stored procedure(s).
		/// </summary>
		public string IDColumn
		{
			// Table must be set before this property, because the column is looked up in Table at
			// the moment of assignment.
			set
			{
				Debug.AssertIfNull (value, "IDColumn field");
				Debug.AssertIfNull (Table, "Table field");

				m_oIDColumn = Table.Columns [value];
				// This check tests the name again, not the looked-up column, so an unknown name
				// leaves m_oIDColumn null and the ID cell is quietly left out of every row.
				Debug.AssertIfNull (value, "Table." + value);
			}
		}

		public void AddColumn(string column)
		{
			Debug.AssertIfNull (Table, "Table field");
			Debug.AssertIfNull (column, "Column parameter");

			DataColumn oColumn = Table.Columns [column];
			Debug.AssertIfNull (oColumn, "Table." + column);

			m_oColumns.Add (oColumn);
		}
		public void AddColumn(DataGridHTMLColumn column)
		{
			Debug.AssertIfNull (Table, "Table field");
			Debug.AssertIfNull (column, "Column parameter");
			Debug.AssertIfNull (column.Column, "Column field");

			DataColumn oColumn = Table.Columns [column.Column];
			Debug.AssertIfNull (oColumn, "Table." + column.Column);

			m_oColumns.Add (oColumn);
			// Only columns added through this overload carry per-column settings; columns added by
			// name fall back to a default DataGridHTMLColumn at render time.
			m_oHeaderKeyedByColumn [oColumn] = column;
		}

		public string Render()
		{
			StringBuilder sbHTML = new StringBuilder(1024);
			Render(sbHTML);
			return sbHTML.ToString();
		}
		/// <summary>
		/// Columns are collected only on the first call when none were added; the list is stored,
		/// so later renders reuse it even if Table or IgnoreColumns change.
		/// </summary>
		public void Render(StringBuilder html)
		{
			// populate columns
			if (m_oColumns.Count == 0)
				foreach (DataColumn column in Table.Columns)
					if (column != m_oIDColumn)
						if (RowAttributes == null || ! RowAttributes.Contains (column))
							if (IgnoreColumns == null || ! IgnoreColumns.Contains (column))
								m_oColumns.Add (column);


			// header row
			if (RenderFunction == DataGridHTMLRenderFunctionEnum.BareBonesEntireTable)
			{
					html.Append("<TABLE");
					if (TableID != "")
					{
						html.Append(" id='");
						html.Append(TableID);
						html.Append("'");
					}
					html.Append(">");

					if (Caption == "")
						html.Append("<CAPTION />");
					else
					{
						html.Append("<CAPTION>");
						html.Append(HttpUtility.HtmlEncode(Caption));
						html.Append("</CAPTION>");
					}

					html.Append("<THEAD><TR>");

					foreach (DataColumn column in m_oColumns)
					{
						html.Append("<TH _datatype=");
						html.Append(column.DataType.ToString().ToLower().Replace ("system.", ""));
						html.Append(">");
						html.Append(HttpUtility.HtmlEncode(column.Caption));
						html.Append("</TH>");
					}

					html.Append("</TR></THEAD><TBODY>");
			}
			else if (RenderFunction == DataGridHTMLRenderFunctionEnum.EntireTable)
			{
				html.Append("<TABLE ");
				html.Append("cellspacing=0 cellpadding=1 class=");
				html.Append(TableClass);
				if (TableID != "")
				{
					html.Append(" id='");
					html.Append(TableID);
					html.Append("'");
				}
				html.Append(" >");

				// The leading blank header cell lines up over the open-button cell that each row
				// gets when an ID column is set.
				if (m_oIDColumn != null)
					html.Append("<TR><TD>&nbsp;</TD>");
				else
					html.Append("<TR>");

				DataGridHTMLColumn gColumn;
				foreach (DataColumn column in m_oColumns)
				{
					if (m_oHeaderKeyedByColumn.Contains (column))
						gColumn = (DataGridHTMLColumn) m_oHeaderKeyedByColumn [column];
					else
						gColumn = new DataGridHTMLColumn();

					html.Append("<TD");
					if (gColumn.NoWrap)
						html.Append(" nowrap");
					if (HeaderClass.Length > 0)
					{
						html.Append(" class=");
						html.Append(HeaderClass);
					}
					if (column.DataType != typeof(string))
						html.Append(" align=center");
					html.Append(" >");
					html.Append(HttpUtility.HtmlEncode(column.Caption));
					html.Append("&nbsp;</TD>\n");
				}

				html.Append("</TR>");
				html.Append("<TBODY>");
			}

			string text;
			// rows
			{
				string classToUse = ItemClass;

				foreach (DataRow row in Table.Rows)
				{
					html.Append("<TR");

					if (RowAttributes != null)
					{
						// RowAttributes must hold DataColumn objects of this Table; any other
						// element type fails the cast in this loop.
						foreach (DataColumn column in RowAttributes)
						{
							html.Append(" _");
							// Spaces are removed from the caption because an attribute name cannot
							// contain them; for example "Order Id" becomes the attribute _OrderId.
							html.Append(column.Caption.Replace(" ", ""));
							html.Append("='");
							html.Append(HttpUtility.HtmlEncode(row[column].ToString()));
							html.Append("'");
						}
					}
					html.Append(">");

					// The open-button cell is left out in bare-bones mode, matching its header,
					// which has no leading blank cell either.
					if (m_oIDColumn != null && RenderFunction != DataGridHTMLRenderFunctionEnum.BareBonesEntireTable)
					{
						html.Append("<TD><A href=javascript:");
						html.Append(FnOpen);
						html.Append("(");
						// The ID value goes into the script call as a quoted script string, then
						// URL-encoded, as the browser decodes a javascript: address before running it.
						html.Append(Uri.EscapeDataString(HttpUtility.JavaScriptStringEncode(row[m_oIDColumn].ToString(), true)));
						html.Append(") > <img border=0 src=\"");
						html.Append(OpenButtonSrc);
						html.Append("\"></A>&nbsp; </TD>\n");
					}

					foreach (DataColumn column in m_oColumns)
					{
						object oText = row[column];
						// DBNull must be tested before the typed casts below, since casting DBNull
						// to decimal or DateTime would throw.
						if (System.DBNull.Value.Equals (oText))
							text = "";
						else if (column.DataType == typeof(decimal))
							text = ((decimal)oText).ToString("0.00");
						else if (column.DataType == typeof(DateTime))
							text = ((DateTime)oText).ToShortDateString();
						else
							text = oText.ToString();
						// Encoding happens after formatting, so decimal and date text is escaped
						// the same way as any other value.
						text = System.Web.HttpUtility.HtmlEncode(text);

						html.Append("<TD");
						if (RenderFunction != DataGridHTMLRenderFunctionEnum.BareBonesEntireTable)
						{
							if (classToUse.Length > 0)
							{
								html.Append(" class=");
								html.Append(classToUse);
							}
							if (column.DataType != typeof(string))
								html.Append(" align=right");

							// Empty cells get a non-breaking space outside the bare-bones mode so
							// the cell still draws its borders; the check runs after encoding, so
							// the entity is not escaped.
							if (text.Length == 0) text = "&nbsp;";
						}
						html.Append(">");
						html.Append(text);
						if (RenderFunction != DataGridHTMLRenderFunctionEnum.BareBonesEntireTable)
							html.Append("&nbsp;");
						html.Append("</TD>\n");
					}

					html.Append("</TR>");

					// Row classes alternate by comparing with ItemClass, so when ItemClass equals
					// ItemClassAlt every row gets the same class; on empty classes no class
					// attribute is written at all.
					if (classToUse == ItemClass) classToUse = ItemClassAlt;
					else classToUse = ItemClass;
				}
				// Only the two whole-table modes close the table here; any other RenderFunction
				// value gets no header block above and no closing tags, so the caller supplies the
				// table markup around the rows.
				if (RenderFunction == DataGridHTMLRenderFunctionEnum.EntireTable || RenderFunction == DataGridHTMLRenderFunctionEnum.BareBonesEntireTable)
					html.Append("</TBODY></TABLE>");
			}
		}
	}
}

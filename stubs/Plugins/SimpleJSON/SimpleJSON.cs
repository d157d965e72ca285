// Stand-in for SimpleJSON, the small JSON library: JSON.Parse, JSONNode, JSONArray, JSONClass.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
	public static partial class JSON
	{
		/// <summary>Parses a JSON text. Empty text gives null; malformed text throws FormatException.</summary>
		public static JSONNode Parse(string aJSON)
		{
			if (string.IsNullOrWhiteSpace(aJSON))
			{
				return null;
			}
			JSONParser parser = new JSONParser(aJSON);
			JSONNode node = parser.ParseValue();
			parser.SkipWhitespace();
			if (!parser.AtEnd)
			{
				throw parser.Error("unexpected text after the JSON value");
			}
			return node;
		}
	}

	/// <summary>
	/// A JSON value. Reading a key or index that is not there gives a placeholder node that equals null,
	/// with Value "", Count 0, AsInt 0 and an empty AsArray, so chains like json["a"]["b"].AsInt never throw.
	/// </summary>
	public partial class JSONNode
	{
		public virtual JSONNode this[int aIndex]
		{
			get { return JSONMissing.Instance; }
			set { }
		}

		/// <summary>
		/// Assigning through a missing node does nothing in this stub, so json["a"]["b"] = x adds
		/// no key, unlike SimpleJSON, whose placeholder attaches the new value to its parent.
		/// </summary>
		public virtual JSONNode this[string aKey]
		{
			get { return JSONMissing.Instance; }
			set { }
		}

		public virtual int Count
		{
			get { return 0; }
		}

		/// <summary>The text of a string, number or boolean; "" for arrays, objects, null and missing nodes.</summary>
		public virtual string Value
		{
			get { return ""; }
			set { }
		}

		public virtual int AsInt
		{
			get
			{
				int i;
				double d;
				if (int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
				{
					return i;
				}
				return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? (int)d : 0;
			}
		}

		public virtual float AsFloat
		{
			get
			{
				float f;
				return float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : 0f;
			}
		}

		/// <summary>This node if it is an array, otherwise an empty array.</summary>
		public virtual JSONArray AsArray
		{
			// For a string, number or object node, SimpleJSON's AsArray gives null, but this stub
			// gives a new empty array that belongs to no document.
			get { return this as JSONArray ?? new JSONArray(); }
		}

		/// <summary>True for missing nodes and the JSON null literal.</summary>
		internal virtual bool IsNull
		{
			get { return false; }
		}

		public static implicit operator string(JSONNode d)
		{
			return ((object)d == null || d.IsNull) ? null : d.Value;
		}

		public static implicit operator JSONNode(string s)
		{
			return s == null ? (JSONNode)new JSONData(null, JSONData.Kind.Null) : new JSONData(s, JSONData.Kind.String);
		}

		public static bool operator ==(JSONNode a, object b)
		{
			bool aNull = (object)a == null || a.IsNull;
			if (b == null)
			{
				return aNull;
			}
			JSONNode bNode = b as JSONNode;
			if (bNode != null && bNode.IsNull)
			{
				return aNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(JSONNode a, object b)
		{
			return !(a == b);
		}

		public override bool Equals(object obj)
		{
			return this == obj;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>The node as JSON text.</summary>
		public override string ToString()
		{
			StringBuilder builder = new StringBuilder();
			WriteTo(builder);
			return builder.ToString();
		}

		internal virtual void WriteTo(StringBuilder builder)
		{
		}

		internal static void WriteString(StringBuilder builder, string s)
		{
			builder.Append('"');
			foreach (char c in s)
			{
				switch (c)
				{
					case '"': builder.Append("\\\""); break;
					case '\\': builder.Append("\\\\"); break;
					case '\n': builder.Append("\\n"); break;
					case '\r': builder.Append("\\r"); break;
					case '\t': builder.Append("\\t"); break;
					case '\b': builder.Append("\\b"); break;
					case '\f': builder.Append("\\f"); break;
					default:
						if (c < ' ')
						{
							builder.Append("\\u").Append(((int)c).ToString("x4"));
						}
						else
						{
							builder.Append(c);
						}
						break;
				}
			}
			builder.Append('"');
		}
	}

	public partial class JSONArray : JSONNode
	{
		private readonly List<JSONNode> m_List = new List<JSONNode>();

		public override JSONNode this[int aIndex]
		{
			get { return aIndex >= 0 && aIndex < m_List.Count ? m_List[aIndex] : JSONMissing.Instance; }
			set
			{
				if (aIndex >= 0 && aIndex < m_List.Count)
				{
					m_List[aIndex] = value;
				}
				else
				{
					m_List.Add(value);
				}
			}
		}

		public override int Count
		{
			get { return m_List.Count; }
		}

		public void Add(JSONNode aItem)
		{
			m_List.Add(aItem);
		}

		internal override void WriteTo(StringBuilder builder)
		{
			builder.Append('[');
			for (int i = 0; i < m_List.Count; i++)
			{
				if (i > 0)
				{
					builder.Append(',');
				}
				WriteNode(builder, m_List[i]);
			}
			builder.Append(']');
		}

		internal static void WriteNode(StringBuilder builder, JSONNode node)
		{
			if ((object)node == null || node is JSONMissing)
			{
				builder.Append("null");
			}
			else
			{
				node.WriteTo(builder);
			}
		}
	}

	/// <summary>A JSON object; keys keep their order, and this[int] reads values in that order.</summary>
	public partial class JSONClass : JSONNode
	{
		private readonly List<KeyValuePair<string, JSONNode>> m_Items = new List<KeyValuePair<string, JSONNode>>();

		private int IndexOf(string aKey)
		{
			return m_Items.FindIndex(item => item.Key == aKey);
		}

		public override JSONNode this[string aKey]
		{
			get
			{
				int index = IndexOf(aKey);
				return index >= 0 ? m_Items[index].Value : JSONMissing.Instance;
			}
			set { Add(aKey, value); }
		}

		public override JSONNode this[int aIndex]
		{
			get { return aIndex >= 0 && aIndex < m_Items.Count ? m_Items[aIndex].Value : JSONMissing.Instance; }
			set
			{
				if (aIndex >= 0 && aIndex < m_Items.Count)
				{
					m_Items[aIndex] = new KeyValuePair<string, JSONNode>(m_Items[aIndex].Key, value);
				}
			}
		}

		public override int Count
		{
			get { return m_Items.Count; }
		}

		/// <summary>Sets the key's value; a new key goes at the end.</summary>
		public void Add(string aKey, JSONNode aItem)
		{
			int index = IndexOf(aKey);
			if (index >= 0)
			{
				m_Items[index] = new KeyValuePair<string, JSONNode>(aKey, aItem);
			}
			else
			{
				m_Items.Add(new KeyValuePair<string, JSONNode>(aKey, aItem));
			}
		}

		internal override void WriteTo(StringBuilder builder)
		{
			builder.Append('{');
			for (int i = 0; i < m_Items.Count; i++)
			{
				if (i > 0)
				{
					builder.Append(',');
				}
				WriteString(builder, m_Items[i].Key);
				builder.Append(':');
				JSONArray.WriteNode(builder, m_Items[i].Value);
			}
			builder.Append('}');
		}
	}

	/// <summary>A string, number (kept as its literal text), boolean or null.</summary>
	public partial class JSONData : JSONNode
	{
		internal enum Kind { String, Number, Bool, Null }

		private string m_Data;
		private readonly Kind m_Kind;

		internal JSONData(string aData, Kind aKind)
		{
			m_Data = aData;
			m_Kind = aKind;
		}

		public JSONData(string aData) : this(aData, Kind.String) { }

		public override string Value
		{
			get { return m_Kind == Kind.Null ? "" : m_Data; }
			set { m_Data = value; }
		}

		internal override bool IsNull
		{
			get { return m_Kind == Kind.Null; }
		}

		internal override void WriteTo(StringBuilder builder)
		{
			switch (m_Kind)
			{
				case Kind.String: WriteString(builder, m_Data ?? ""); break;
				case Kind.Null: builder.Append("null"); break;
				default: builder.Append(m_Data); break;
			}
		}
	}

	/// <summary>What reading an absent key or index gives: equals null, reads as empty.</summary>
	internal sealed class JSONMissing : JSONNode
	{
		internal static readonly JSONMissing Instance = new JSONMissing();

		internal override bool IsNull
		{
			get { return true; }
		}
	}

	internal sealed class JSONParser
	{
		private readonly string m_Text;
		private int m_Pos;

		internal JSONParser(string text)
		{
			m_Text = text;
		}

		internal bool AtEnd
		{
			get { return m_Pos >= m_Text.Length; }
		}

		internal FormatException Error(string message)
		{
			return new FormatException("JSON parse error at position " + m_Pos + ": " + message);
		}

		internal void SkipWhitespace()
		{
			while (m_Pos < m_Text.Length && char.IsWhiteSpace(m_Text[m_Pos]))
			{
				m_Pos++;
			}
		}

		private char Peek()
		{
			SkipWhitespace();
			if (AtEnd)
			{
				throw Error("unexpected end of text");
			}
			return m_Text[m_Pos];
		}

		private void Expect(char c)
		{
			if (Peek() != c)
			{
				throw Error("expected '" + c + "'");
			}
			m_Pos++;
		}

		internal JSONNode ParseValue()
		{
			char c = Peek();
			switch (c)
			{
				case '{': return ParseObject();
				case '[': return ParseArray();
				case '"': return new JSONData(ParseString(), JSONData.Kind.String);
				case 't': ParseWord("true"); return new JSONData("true", JSONData.Kind.Bool);
				case 'f': ParseWord("false"); return new JSONData("false", JSONData.Kind.Bool);
				case 'n': ParseWord("null"); return new JSONData(null, JSONData.Kind.Null);
				default:
					if (c == '-' || char.IsDigit(c))
					{
						return ParseNumber();
					}
					// Bare words other than true, false and null throw here, unlike SimpleJSON's
					// own parser, which reads unquoted tokens as text.
					throw Error("unexpected character '" + c + "'");
			}
		}

		private JSONClass ParseObject()
		{
			JSONClass obj = new JSONClass();
			Expect('{');
			if (Peek() == '}')
			{
				m_Pos++;
				return obj;
			}
			while (true)
			{
				if (Peek() != '"')
				{
					throw Error("expected a key string");
				}
				string key = ParseString();
				Expect(':');
				obj.Add(key, ParseValue());
				char c = Peek();
				m_Pos++;
				if (c == '}')
				{
					return obj;
				}
				if (c != ',')
				{
					throw Error("expected ',' or '}'");
				}
			}
		}

		private JSONArray ParseArray()
		{
			JSONArray array = new JSONArray();
			Expect('[');
			if (Peek() == ']')
			{
				m_Pos++;
				return array;
			}
			while (true)
			{
				array.Add(ParseValue());
				char c = Peek();
				m_Pos++;
				if (c == ']')
				{
					return array;
				}
				if (c != ',')
				{
					throw Error("expected ',' or ']'");
				}
			}
		}

		private string ParseString()
		{
			Expect('"');
			StringBuilder builder = new StringBuilder();
			while (true)
			{
				if (AtEnd)
				{
					throw Error("unterminated string");
				}
				char c = m_Text[m_Pos++];
				if (c == '"')
				{
					return builder.ToString();
				}
				if (c != '\\')
				{
					builder.Append(c);
					continue;
				}
				if (AtEnd)
				{
					throw Error("unterminated string");
				}
				char e = m_Text[m_Pos++];
				switch (e)
				{
					case '"': builder.Append('"'); break;
					case '\\': builder.Append('\\'); break;
					case '/': builder.Append('/'); break;
					case 'b': builder.Append('\b'); break;
					case 'f': builder.Append('\f'); break;
					case 'n': builder.Append('\n'); break;
					case 'r': builder.Append('\r'); break;
					case 't': builder.Append('\t'); break;
					case 'u':
						int code;
						if (m_Pos + 4 > m_Text.Length || !int.TryParse(m_Text.Substring(m_Pos, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out code))
						{
							throw Error("bad \\u escape");
						}
						builder.Append((char)code);
						m_Pos += 4;
						break;
					default:
						throw Error("bad escape '\\" + e + "'");
				}
			}
		}

		private JSONData ParseNumber()
		{
			int start = m_Pos;
			while (m_Pos < m_Text.Length && "+-0123456789.eE".IndexOf(m_Text[m_Pos]) >= 0)
			{
				m_Pos++;
			}
			string literal = m_Text.Substring(start, m_Pos - start);
			double value;
			if (!double.TryParse(literal, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
			{
				m_Pos = start;
				throw Error("bad number '" + literal + "'");
			}
			return new JSONData(literal, JSONData.Kind.Number);
		}

		private void ParseWord(string word)
		{
			if (string.CompareOrdinal(m_Text, m_Pos, word, 0, word.Length) != 0)
			{
				throw Error("expected '" + word + "'");
			}
			m_Pos += word.Length;
		}
	}
}

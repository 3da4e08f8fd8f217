/*
 * Shares one XmlDocument across calls, so beginLoad or beginSave must come before the nodes are
 * used and endLoad or endSave after; endSave writes to the path beginSave stored. Each value
 * becomes the text of its own child element through createNode, and XmlConvert turns numbers and
 * booleans to and from that text.
 */
using System.IO;
using System.Xml;

namespace Planetbase
{
	/// <summary>
	/// Reads and writes one XML document at a time; values are culture-invariant.
	/// </summary>
	public static class Serialization
	{
		private static XmlDocument mDocument;
		private static string mSavePath;

		public static XmlNode beginLoad( string path )
		{
			if ( !File.Exists( path ) )
			{
				// A missing file gives null and leaves any earlier document in place; a file that
				// is not well-formed XML makes Load throw.
				return null;
			}
			mDocument = new XmlDocument();
			mDocument.Load( path );
			return mDocument.DocumentElement;
		}

		public static void endLoad()
		{
			mDocument = null;
		}

		public static XmlNode beginSave( string path, string rootName )
		{
			mSavePath = path;
			mDocument = new XmlDocument();
			return mDocument.AppendChild( mDocument.CreateElement( rootName ) );
		}

		public static void endSave()
		{
			// Creates the folder of the full path first, so saving into a folder that does not
			// exist yet still works.
			Directory.CreateDirectory( Path.GetDirectoryName( Path.GetFullPath( mSavePath ) ) );
			mDocument.Save( mSavePath );
			mDocument = null;
		}

		public static XmlNode createNode( XmlNode parent, string name, string value )
		{
			// Uses the parent's own document, so any node tree works, not only the shared one.
			XmlNode node = parent.OwnerDocument.CreateElement( name );
			if ( value != null )
			{
				node.InnerText = value;
			}
			return parent.AppendChild( node );
		}

		public static void serializeBool( XmlNode parent, string name, bool value )
		{
			createNode( parent, name, XmlConvert.ToString( value ) );
		}

		public static void serializeInt( XmlNode parent, string name, int value )
		{
			createNode( parent, name, XmlConvert.ToString( value ) );
		}

		public static void serializeFloat( XmlNode parent, string name, float value )
		{
			createNode( parent, name, XmlConvert.ToString( value ) );
		}

		public static void serializeString( XmlNode parent, string name, string value )
		{
			createNode( parent, name, value );
		}

		public static bool deserializeBool( XmlNode node )
		{
			return XmlConvert.ToBoolean( node.InnerText );
		}

		public static int deserializeInt( XmlNode node )
		{
			return XmlConvert.ToInt32( node.InnerText );
		}

		public static float deserializeFloat( XmlNode node )
		{
			return XmlConvert.ToSingle( node.InnerText );
		}

		public static string deserializeString( XmlNode node )
		{
			return node.InnerText;
		}
	}
}

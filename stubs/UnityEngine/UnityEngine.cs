// Plain stand-in for the game engine: only the engine members that the game's scripts call, with
// real arithmetic. Texture2D and AudioClip are blank placeholders for missing art and sound,
// AudioSource prints what would be heard, and Terrain is a height map filled by whoever creates it.
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public static readonly Vector2 zero = new Vector2( 0, 0 );

		public Vector2( float x, float y )
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 operator +( Vector2 a, Vector2 b )
		{
			return new Vector2( a.x + b.x, a.y + b.y );
		}

		public static Vector2 operator -( Vector2 a, Vector2 b )
		{
			return new Vector2( a.x - b.x, a.y - b.y );
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public static readonly Vector3 zero = new Vector3( 0, 0, 0 );
		public static readonly Vector3 up = new Vector3( 0, 1, 0 );

		public Vector3( float x, float y, float z )
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public float sqrMagnitude
		{
			get { return x * x + y * y + z * z; }
		}

		public float magnitude
		{
			get { return (float)Math.Sqrt( sqrMagnitude ); }
		}

		public Vector3 normalized
		{
			get
			{
				float length = magnitude;
				return length > 0 ? this * ( 1 / length ) : zero;
			}
		}

		public static Vector3 operator +( Vector3 a, Vector3 b )
		{
			return new Vector3( a.x + b.x, a.y + b.y, a.z + b.z );
		}

		public static Vector3 operator -( Vector3 a, Vector3 b )
		{
			return new Vector3( a.x - b.x, a.y - b.y, a.z - b.z );
		}

		public static Vector3 operator *( Vector3 a, float d )
		{
			return new Vector3( a.x * d, a.y * d, a.z * d );
		}

		public static Vector3 operator *( float d, Vector3 a )
		{
			return a * d;
		}

		public override string ToString()
		{
			return string.Format( CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z );
		}
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public static readonly Color white = new Color( 1, 1, 1 );

		public Color( float r, float g, float b, float a = 1 )
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public static class Mathf
	{
		public static int RoundToInt( float f )
		{
			return (int)Math.Round( f );
		}

		public static int Clamp( int value, int min, int max )
		{
			return Math.Min( Math.Max( value, min ), max );
		}
	}

	public static class Debug
	{
		public static void Log( object message )
		{
			Console.WriteLine( message );
		}

		public static void LogWarning( object message )
		{
			Console.WriteLine( "Warning: " + message );
		}
	}

	public enum SystemLanguage
	{
		English,
		Spanish,
		Unknown
	}

	public static class Application
	{
		public static SystemLanguage systemLanguage
		{
			get
			{
				// Only English and Spanish cultures are told apart here, any other giving Unknown;
				// Unity reports the operating system's language and names many more.
				switch ( CultureInfo.CurrentCulture.TwoLetterISOLanguageName )
				{
				case "en":	return SystemLanguage.English;
				case "es":	return SystemLanguage.Spanish;
				}
				return SystemLanguage.Unknown;
			}
		}

		// The player's files are kept in the working directory.
		public static string persistentDataPath
		{
			// Unlike Unity's fixed per-application folder, this follows
			// Environment.CurrentDirectory, so changing the working directory moves the player's
			// files.
			get { return Environment.CurrentDirectory; }
		}
	}

	public class Transform
	{
		public Vector3 position;
		public Vector3 forward = new Vector3( 0, 0, 1 );
	}

	public class Texture2D
	{
	}

	public class AudioClip
	{
	}

	public class AudioSource
	{
		public AudioClip clip;
		public bool loop;
		public bool isPlaying;

		public void Play()
		{
			isPlaying = true;
			Console.WriteLine( loop ? "Sound: loop started" : "Sound: started" );
		}

		public void Stop()
		{
			isPlaying = false;
			Console.WriteLine( "Sound: stopped" );
		}
	}

	public class Terrain
	{
		public static Terrain activeTerrain;

		// World position of heights[0, 0]; heights[x, z] covers one cell of cellSize along x and z.
		public Vector3 position;
		public float cellSize = 1;
		public float[,] heights;

		/// <summary>
		/// Adds position.y to the height of the cell under the point; Unity's SampleHeight returns
		/// height relative to the terrain's own position.
		/// </summary>
		public float SampleHeight( Vector3 worldPosition )
		{
			int x = Mathf.Clamp( (int)Math.Floor( ( worldPosition.x - position.x ) / cellSize ), 0, heights.GetLength( 0 ) - 1 );
			int z = Mathf.Clamp( (int)Math.Floor( ( worldPosition.z - position.z ) / cellSize ), 0, heights.GetLength( 1 ) - 1 );
			return position.y + heights[x, z];
		}
	}
}

using UnityEngine;

namespace Planetbase
{
	/// <summary>
	/// A value from 0 to 1 shown with an icon; -1 marks it invalid.
	/// </summary>
	public class Indicator
	{
		private string mName;
		private Texture2D mIcon;
		private IndicatorType mType;
		private float mValue;

		public Indicator( string name, Texture2D icon, IndicatorType type )
		{
			mName = name;
			mIcon = icon;
			mType = type;
		}

		public float getValue()
		{
			return mValue;
		}

		public void setValue( float value )
		{
			mValue = value;
		}

		public bool isValidValue()
		{
			return mValue >= 0;
		}

		// Answers true when the value reaches 1.
		public bool increase( float amount )
		{
			mValue += amount;
			if ( mValue >= 1 )
			{
				mValue = 1;
				return true;
			}
			return false;
		}
	}
}

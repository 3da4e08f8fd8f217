/*
 * Gives each world object a transform for its position, a colour, a destroyed flag and a list of
 * selectables currently targeting it, plus overridable defaults: radius 1, a description of the
 * class name and a newline, and null indicators and recycle amounts.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Planetbase
{
	/// <summary>
	/// Base for everything in the world that can be selected and targeted by characters.
	/// </summary>
	public abstract class Selectable
	{
		protected Transform mTransform = new Transform();
		protected List<Selectable> mTargeters = new List<Selectable>();
		protected Color mColor = Color.white;
		private bool mDestroyed = false;

		public Vector3 getPosition()
		{
			return mTransform.position;
		}

		public Transform getTransform()
		{
			return mTransform;
		}

		virtual public float getRadius()
		{
			return 1.0f;
		}

		public bool anyTargeters()
		{
			return mTargeters.Count > 0;
		}

		public void addTargeter( Selectable targeter )
		{
			mTargeters.Add( targeter );
		}

		public void removeTargeter( Selectable targeter )
		{
			// List.Remove drops only the first match, so a targeter added twice keeps anyTargeters
			// true until removed twice.
			mTargeters.Remove( targeter );
		}

		virtual public void destroy()
		{
			// Only sets the flag; targeters are not cleared here.
			mDestroyed = true;
		}

		public bool isDestroyed()
		{
			return mDestroyed;
		}

		virtual public string getDescription()
		{
			return GetType().Name + "\n";
		}

		virtual public ICollection<Indicator> getIndicators()
		{
			return null;
		}

		virtual public ResourceAmounts calculateRecycleAmounts()
		{
			return null;
		}

		// The colour is drawn by the engine's renderer.
		virtual public void setColor( Color color, bool recursive )
		{
			mColor = color;
		}
	}
}

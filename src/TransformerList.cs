using System.Collections.Generic;
using UnityEngine;

namespace Planetbase
{
	/**
	 * List of industry transformers.
	 *
	 * A transformer can take several types of resources and
	 * transform them into something else. This class keeps
	 * the transformer entries sorted by distance, nearest first.
	 */
	public class TransformerList
	{
		public List<TransformerEntry> mTransformers = new List<TransformerEntry>();


		public int getCount()
		{
			return mTransformers.Count;
		}

		public TransformerEntry getTransformer( int i )
		{
			return mTransformers[i];
		}

		/// <summary>
		/// Insertion keeps ascending distance; an entry with a tied distance goes after the
		/// existing ones.
		/// </summary>
		public void add( TransformerEntry entry )
		{
			for ( int i = 0; i < mTransformers.Count; ++i )
			{
				if ( entry.getDistance() < mTransformers[i].getDistance() )
				{
					mTransformers.Insert( i, entry );
					return;
				}
			}

			mTransformers.Add( entry );
		}
	}

	public class TransformerEntry
	{
		private ConstructionComponent mTransformer;
		private float mDistance;
		private List<ResourceType> mPredictedNeededResources;

		public TransformerEntry( ConstructionComponent transformer, float distance, List<ResourceType> predictedNeededResources )
		{
			mTransformer = transformer;
			mDistance = distance;
			mPredictedNeededResources = predictedNeededResources;
		}

		public float getDistance()
		{
			return mDistance;
		}

		public ConstructionComponent getTransformer()
		{
			return mTransformer;
		}

		public List<ResourceType> getPredictedNeededResources()
		{
			return mPredictedNeededResources;
		}
	}
}

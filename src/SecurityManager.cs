using UnityEngine;

namespace Planetbase
{
	/**
	 * Responsible for tracking the alert state of the game and selecting the
	 * appropriate specialization and tasks for characters on alert.
	 */
	public class SecurityManager : Singleton<SecurityManager>
	{
		private AlertState mAlertState = AlertState.NoAlert;
		private int mAlertSoundId = -1;

		/**
		 * Sets the current alert state of the game, alerting the characters
		 * and starting or fading the alert sound.
		 * @param alertState the alert state to set.
		 */
		public void setAlertState( AlertState alertState )
		{
			mAlertState = alertState;
			// Leaving the alert fades the loop once and resets the id so a later alert starts a
			// new one.
			if ( mAlertState == AlertState.NoAlert )
			{
				if ( mAlertSoundId != -1 )
				{
					Singleton<AudioPlayer>.getInstance().fadeSound( mAlertSoundId );
					mAlertSoundId = -1;
				}
			}
			else
			{
				// Interrupt everyone and send them to a tactically sound location
				Character.onAlert();

				// Play alert sound
				if ( mAlertSoundId == -1 )
				{
					mAlertSoundId = Singleton<AudioPlayer>.getInstance().playLoop( SoundList.getInstance().RedAlert );
				}
			}
		}

		/**
		 * Gets the current alert state of the game.
		 * @return the current alert state.
		 */
		public AlertState getAlertState()
		{
			return mAlertState;
		}


		/**
		 * Checks whether going outside of the dome is allowed.
		 * @return \p true if going outside is allowed, otherwise \p false.
		 */
		public bool isGoingOutsideAllowed()
		{
			return mAlertState == AlertState.NoAlert;
		}

		/**
		 * Checks whether the Specialization is supposed to respond to the threat.
		 * During any alert medics and guards are on alert.
		 * @return \p true if the Specialization is on alert, otherwise \p false.
		 */
		public bool isSpecializationOnAlert( Specialization specialization )
		{
			return mAlertState != AlertState.NoAlert &&
				( specialization == TypeList<Specialization, SpecializationList>.find<Medic>() || specialization == TypeList<Specialization, SpecializationList>.find<Guard>() );
		}
		
		/**
		 * Checks whether the game is on red alert or the Specialization has the combat flag.
		 * @return \p true if the Specialization is supposed to combat, otherwise \p false.
		 */
		public bool isSpecializationCombating( Specialization specialization )
		{
			// Combat and fleeing are exact opposites for the same alert state and flag 32.
			return mAlertState == AlertState.RedAlert 
				|| specialization.hasFlag( 32 );
		}
		
		/**
		 * Checks whether the Specialization is non combat and is _NOT_ on RedAlert
		 * @return \p true if the Specialization is supposed to flee, otherwise \p false.
		 */
		public bool isSpecializationFleeing( Specialization specialization )
		{
			return mAlertState != AlertState.RedAlert
				&& !specialization.hasFlag( 32 );
		}
	}
}

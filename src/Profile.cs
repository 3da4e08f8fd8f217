/*
 * Keeps the player's lasting state, which is the tutorial flags and one set of completed
 * milestones per planet, along with settings for language, quality, antialiasing and music and
 * effects volume. load() reads the settings file and then the profile file, and save() writes both
 * back. Each save goes to a temporary path first and then replaces the real file. Milestones are
 * stored by position in the planet list, both in memory and on disk, so that list's order must
 * stay stable between runs. The constructor does nothing, so load() must run before any milestone
 * method because the milestone array is null until then.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

namespace Planetbase
{
	public class Profile : Singleton<Profile>
	{
		public Profile()
		{
		}

		private void loadProfile()
		{
			try
			{
				// One milestone set per planet, sized from the planet list, so indexes match
				// planet order even when no file exists or it can't be read.
				this.mPlanetMilestones = new HashSet<Milestone>[TypeList<Planet, PlanetList>.get().Count];
				for (int i = 0; i < this.mPlanetMilestones.Length; i++)
				{
					this.mPlanetMilestones[i] = new HashSet<Milestone>();
				}
				// A null root leaves the tutorial flags false and every milestone set empty.
				XmlNode rootNode = Serialization.beginLoad(Profile.ProfilePath);
				if (rootNode != null)
				{
					XmlNode completionNode = rootNode["completion"];
					if (completionNode != null)
					{
						this.mTutorialPlayed = Serialization.deserializeBool(completionNode["tutorial-played"]);
						this.mTutorialCompleted = Serialization.deserializeBool(completionNode["tutorial-completed"]);
					}
					XmlNode planetsNode = rootNode["planets"];
					int planetIndex = 0;
					// Planet nodes are matched to planets by position only; the planet type name
					// written by saveProfile is never read back here.
					foreach (XmlNode planetNode in planetsNode.ChildNodes)
					{
						XmlNode milestonesNode = planetNode["milestones"];
						foreach (XmlNode milestoneNode in milestonesNode.ChildNodes)
						{
							string name = Serialization.deserializeString(milestoneNode);
							// Names with no matching milestone are skipped, so a renamed or
							// removed milestone drops out of the profile on the next save.
							Milestone milestone = TypeList<Milestone, MilestoneList>.find(name);
							if (milestone != null)
							{
								this.mPlanetMilestones[planetIndex].Add(milestone);
							}
						}
						planetIndex++;
					}
				}
				Serialization.endLoad();
			}
			catch (Exception ex)
			{
				// Any failure is reported, and whatever was read before the failure stays in
				// memory.
				ErrorManager.setErrorMessage("Could not load profile: " + Profile.ProfilePath + "\n" + ex.Message + "\nFile is probably corrupt, try deleting it");
			}
		}

		private void loadSettings()
		{
			try
			{
				XmlNode rootNode = Serialization.beginLoad(Profile.SettingsPath);
				if (rootNode != null)
				{
					XmlNode settingsNode = rootNode["settings"];
					if (settingsNode != null)
					{
						XmlNode languageNode = settingsNode["language"];
						if (languageNode != null)
						{
							this.mLanguage = Serialization.deserializeString(languageNode);
							// An unsupported language code falls back to English rather than being
							// kept.
							if (!StringList.getAllLanguageCodes().Contains(this.mLanguage))
							{
								this.mLanguage = "en";
							}
						}
						this.mQualitySetting = Serialization.deserializeInt(settingsNode["quality"]);
						this.mAaSetting = Serialization.deserializeInt(settingsNode["aa"]);
						// Both volumes are read only when the music-volume node exists; otherwise
						// both keep their default of 8.
						if (settingsNode["music-volume"] != null)
						{
							this.mMusicVolumeSetting = Serialization.deserializeInt(settingsNode["music-volume"]);
							this.mSfxVolumeSetting = Serialization.deserializeInt(settingsNode["sfx-volume"]);
						}
					}
				}
				else
				{
					// With no settings file, the language comes from the system language, and
					// quality, antialiasing and volume keep their field defaults.
					this.mLanguage = StringList.getLanguageCode(Application.systemLanguage);
					Debug.Log("Language detected: " + this.mLanguage);
				}
				Serialization.endLoad();
			}
			catch (Exception ex)
			{
				ErrorManager.setErrorMessage("Could not load settings: " + Profile.SettingsPath + "\n" + ex.Message + "\nFile is probably corrupt, try deleting it.");
			}
		}

		public void load()
		{
			// Settings load before the profile, so the language is set even if the profile file is
			// corrupt.
			this.loadSettings();
			this.loadProfile();
		}

		public void save()
		{
			this.saveProfile();
			this.saveSettings();
		}

		private void saveProfile()
		{
			// A write that fails on the temporary path leaves the previous profile file untouched.
			string tempSavePath = Util.getTempSavePath(Profile.ProfilePath);
			try
			{
				XmlNode rootNode = Serialization.beginSave(tempSavePath, "profile");
				XmlNode completionNode = Serialization.createNode(rootNode, "completion", null);
				Serialization.serializeBool(completionNode, "tutorial-played", this.mTutorialPlayed);
				Serialization.serializeBool(completionNode, "tutorial-completed", this.mTutorialCompleted);
				XmlNode planetsNode = Serialization.createNode(rootNode, "planets", null);
				for (int i = 0; i < this.mPlanetMilestones.Length; i++)
				{
					// Writes one node per planet in planet-list order, because loadProfile maps
					// nodes back to planets by that order.
					XmlNode planetNode = Serialization.createNode(planetsNode, "planet", TypeList<Planet, PlanetList>.get()[i].GetType().Name);
					XmlNode milestonesNode = Serialization.createNode(planetNode, "milestones", null);
					foreach (Milestone milestone in this.mPlanetMilestones[i])
					{
						// Each milestone is stored by its type name, which loadProfile resolves
						// again through the milestone list.
						Serialization.serializeString(milestonesNode, "milestone", milestone.GetType().Name);
					}
				}
				Serialization.endSave();
				// The old file is deleted first because File.Move does not overwrite an existing
				// destination, and File.Delete does not throw when the file is absent.
				File.Delete(Profile.ProfilePath);
				File.Move(tempSavePath, Profile.ProfilePath);
			}
			catch (IOException ex)
			{
				// Only IOException is handled here; the partial temporary file is removed before
				// the toast is shown.
				File.Delete(tempSavePath);
				ErrorManager.setToastMessage("Could not save profile: " + ex.Message);
			}
		}

		private void saveSettings()
		{
			string tempSavePath = Util.getTempSavePath(Profile.SettingsPath);
			try
			{
				// The settings file also uses "profile" as its root name; loadSettings does not
				// check the root name and reads only the "settings" child.
				XmlNode rootNode = Serialization.beginSave(tempSavePath, "profile");
				XmlNode settingsNode = Serialization.createNode(rootNode, "settings", null);
				Serialization.serializeString(settingsNode, "language", this.mLanguage);
				Serialization.serializeInt(settingsNode, "quality", this.mQualitySetting);
				Serialization.serializeInt(settingsNode, "aa", this.mAaSetting);
				Serialization.serializeInt(settingsNode, "music-volume", this.mMusicVolumeSetting);
				Serialization.serializeInt(settingsNode, "sfx-volume", this.mSfxVolumeSetting);
				Serialization.endSave();
				File.Delete(Profile.SettingsPath);
				File.Move(tempSavePath, Profile.SettingsPath);
			}
			catch (IOException ex)
			{
				File.Delete(tempSavePath);
				ErrorManager.setToastMessage("Could not save settings: " + ex.Message);
			}
		}

		/// <summary>
		/// A HashSet ignores duplicates, so adding the same milestone twice leaves the count
		/// unchanged.
		/// </summary>
		public void addPlanetMilestone(int planetIndex, Milestone milestone)
		{
			this.mPlanetMilestones[planetIndex].Add(milestone);
		}

		public bool isMilestoneCompleted(int planetIndex, Milestone milestone)
		{
			return this.mPlanetMilestones[planetIndex].Contains(milestone);
		}

		public int getMilestoneCount(int planetIndex)
		{
			return this.mPlanetMilestones[planetIndex].Count;
		}

		/// <summary>
		/// Loops over the planet list's count, which equals the array length because loadProfile
		/// sized the array from the same list.
		/// </summary>
		public int getTotalMilestoneCount()
		{
			int total = 0;
			int count = TypeList<Planet, PlanetList>.get().Count;
			for (int i = 0; i < count; i++)
			{
				total += this.mPlanetMilestones[i].Count;
			}
			return total;
		}

		public void setQualitySetting(int qualitySetting)
		{
			this.mQualitySetting = qualitySetting;
		}

		public void setAaSetting(int aaSetting)
		{
			this.mAaSetting = aaSetting;
		}

		public void setMusicVolumeSetting(int musicVolume)
		{
			this.mMusicVolumeSetting = musicVolume;
		}

		public void setSfxVolumeSetting(int sfxVolumeSetting)
		{
			this.mSfxVolumeSetting = sfxVolumeSetting;
		}

		public int getQualitySetting()
		{
			return this.mQualitySetting;
		}

		public int getAaSetting()
		{
			return this.mAaSetting;
		}

		public int getMusicVolumeSetting()
		{
			return this.mMusicVolumeSetting;
		}

		public float getMusicVolumeNormalized()
		{
			// Converts the stored integer into a volume factor, so the default setting of 8 gives
			// 0.8 and a setting of 10 gives 1.0.
			return this.mMusicVolumeSetting * 0.1f;
		}

		public int getSfxVolumeSetting()
		{
			return this.mSfxVolumeSetting;
		}

		public float getSfxVolumeNormalized()
		{
			return this.mSfxVolumeSetting * 0.1f;
		}

		public string getLanguage()
		{
			return this.mLanguage;
		}

		public void setLanguage(string language)
		{
			this.mLanguage = language;
		}

		public void setTutorialPlayed()
		{
			this.mTutorialPlayed = true;
		}

		public bool isTutorialPlayed()
		{
			return this.mTutorialPlayed;
		}

		public void setTutorialCompleted()
		{
			this.mTutorialCompleted = true;
		}

		public bool isTutorialCompleted()
		{
			return this.mTutorialCompleted;
		}

		/// <summary>
		/// Both paths sit under the files folder and are built once, when the type is first
		/// initialized.
		/// </summary>
		private static readonly string ProfilePath = Util.getFilesFolder() + "/Profile/profile.sav";

		private static readonly string SettingsPath = Util.getFilesFolder() + "/Settings/settings.sav";

		/// <summary>
		/// One set per planet, at the same index as that planet in the planet list.
		/// </summary>
		private HashSet<Milestone>[] mPlanetMilestones;

		/// <summary>
		/// Default language, used whenever the settings file has no language node.
		/// </summary>
		private string mLanguage = "en";

		private int mQualitySetting = 1;

		private int mAaSetting;

		/// <summary>
		/// Same scale as getMusicVolumeNormalized, so this default gives 0.8.
		/// </summary>
		private int mMusicVolumeSetting = 8;

		private int mSfxVolumeSetting = 8;

		private bool mTutorialPlayed;

		private bool mTutorialCompleted;
	}
}

/*
 * Checks that the profile saves and reloads settings, tutorial flags and per-planet milestones,
 * copes with unknown, missing and corrupt data, and feeds two achievements. Files go under
 * Util.getFilesFolder, the temporary working directory GameTest sets for the run, and the
 * constructor wipes the Profile and Settings folders so no test sees another's saves.
 */
using System.IO;
using Planetbase;
using Xunit;

public class ProfileTests : GameTest
{
	private static string writeFile( string name, string text )
	{
		string path = Path.Combine( Util.getFilesFolder(), name );
		Directory.CreateDirectory( Path.GetDirectoryName( path ) );
		File.WriteAllText( path, text );
		return path;
	}

	public ProfileTests()
	{
		foreach ( string folder in new[] { "Profile", "Settings" } )
		{
			// These relative paths resolve against the working directory, which persistentDataPath
			// and so getFilesFolder also return, so they are the folders writeFile and the profile
			// use.
			if ( Directory.Exists( folder ) )
			{
				Directory.Delete( folder, true );
			}
		}
	}

	[Fact]
	public void SaveThenLoadGivesBackSettingsTutorialAndMilestones()
	{
		Profile profile = Singleton<Profile>.getInstance();
		profile.load();
		Milestone milestone = TypeList<Milestone, MilestoneList>.find<TenColonists>();
		profile.setLanguage( "es" );
		profile.setQualitySetting( 3 );
		profile.setAaSetting( 2 );
		profile.setMusicVolumeSetting( 5 );
		profile.setSfxVolumeSetting( 4 );
		profile.setTutorialPlayed();
		profile.setTutorialCompleted();
		profile.addPlanetMilestone( 2, milestone );
		profile.save();

		// Destroying the singleton forces a fresh profile, so each value checked below comes back
		// from the saved files.
		Singleton<Profile>.destroyInstance();
		profile = Singleton<Profile>.getInstance();
		profile.load();
		Assert.Equal( "es", profile.getLanguage() );
		Assert.Equal( new[] { 3, 2, 5, 4 }, new[] { profile.getQualitySetting(), profile.getAaSetting(), profile.getMusicVolumeSetting(), profile.getSfxVolumeSetting() } );
		Assert.True( profile.isTutorialPlayed() && profile.isTutorialCompleted() );
		Assert.True( profile.isMilestoneCompleted( 2, milestone ) );
		Assert.False( profile.isMilestoneCompleted( 0, milestone ) );
		Assert.Equal( 1, profile.getTotalMilestoneCount() );
		// get follows the profile's language, so once "es" is loaded the Spanish table answers.
		Assert.Equal( "Progreso de construcción", StringList.get( "build_progress" ) );
	}

	[Fact]
	public void UnknownLanguageFallsBackToEnglishAndMissingVolumesKeepDefaults()
	{
		writeFile( "Settings/settings.sav", "<profile><settings><language>xx</language><quality>2</quality><aa>1</aa></settings></profile>" );
		Profile profile = Singleton<Profile>.getInstance();
		profile.setLanguage( "es" );
		profile.load();
		// The file's "xx" has no table, so the language becomes "en", replacing the "es" set
		// before loading; the absent volumes keep their default of 8.
		Assert.Equal( "en", profile.getLanguage() );
		Assert.Equal( 2, profile.getQualitySetting() );
		Assert.Equal( 8, profile.getMusicVolumeSetting() );
	}

	[Fact]
	public void CorruptProfileIsReportedWithItsPathAndMilestonesStillWork()
	{
		// This unclosed XML cannot load; an error naming the file and the word corrupt is
		// expected, and milestones still work afterwards.
		writeFile( "Profile/profile.sav", "<profile><completion>" );
		Profile profile = Singleton<Profile>.getInstance();
		profile.load();
		Assert.Contains( "Profile/profile.sav", ErrorManager.getErrorMessage() );
		Assert.Contains( "corrupt", ErrorManager.getErrorMessage() );
		profile.addPlanetMilestone( 1, TypeList<Milestone, MilestoneList>.find<FirstHarvest>() );
		Assert.Equal( 1, profile.getTotalMilestoneCount() );
	}

	[Fact]
	public void AchievementsUnlockOnceTheirConditionHolds()
	{
		Achievement apprentice = new AchievementPlanetaryApprentice();
		Achievement link = new AchievementLinkToTheFuture();
		Connection connection = make( new Connection( amounts( 1, 0 ) ) );
		connection.onUserPlaced();
		Assert.False( apprentice.check() );
		Assert.False( link.check() );

		Singleton<Profile>.getInstance().setTutorialCompleted();
		connection.onBuilt();
		Assert.True( apprentice.check() );
		Assert.True( link.check() );
	}
}

// Saving and loading progress and settings: SaveData, Options and FileHelper on files under persistentDataPath.
using System.IO;
using Xunit;

public class SaveTests
{
	/// <summary>
	/// Writes a save by hand. It holds the version, then a single bool for version 1 or the int 3
	/// for any other version, then eleven ints. When the version isn't 1 that is 4 + 4 + 44 = 52
	/// bytes. The tests read health 80, ammo 20 and 60, and wave 7 back from among these ints.
	/// </summary>
	static void WriteSave(string path, int version, bool v1Rifle)
	{
		using (BinaryWriter w = new BinaryWriter(File.Create(path)))
		{
			w.Write(version);
			if (version == 1)
				w.Write(v1Rifle);
			else
				w.Write(3);
			foreach (int value in new[] { 80, 1234, 1, 1, 0, 20, 60, 2, 55, 50, 7 })
				w.Write(value);
		}
	}

	[Fact]
	public void SaveWritesVersionTwoAndInitLoadsIt()
	{
		// Play(false) gives a fresh data folder without launching the runner, so SaveData is
		// driven directly against the files in it.
		using (Play play = new Play(false))
		{
			SaveData.Init();
			// A new folder holds no save yet, so SaveOK starts out false.
			Assert.False(SaveData.SaveOK());
			SaveData.playerHealth = 75;
			SaveData.playerScore = 900;
			SaveData.claimedWeapons = 3;
			SaveData.playerTotalAmmos[1] = 40;
			SaveData.levelCurrentWave = 4;
			Assert.True(SaveData.Save());
			Assert.True(SaveData.SaveOK());
			// The first int of the file is the version that Save wrote.
			using (BinaryReader r = new BinaryReader(File.OpenRead(play.File("saveData.bin"))))
				Assert.Equal(2, r.ReadInt32());

			// A second Play over the same folder stands for a restart, and Init reloads from the
			// file. The inner Dispose deletes the shared folder first, and the outer Dispose's
			// Exists check then finds nothing to delete.
			using (new Play(false, data: play.Data))
			{
				SaveData.Init();
				Assert.True(SaveData.SaveOK());
				Assert.Equal(new[] { 75, 900, 3, 40, 4 }, new[] { SaveData.playerHealth, SaveData.playerScore, SaveData.claimedWeapons, SaveData.playerTotalAmmos[1], SaveData.levelCurrentWave });
			}
		}
	}

	/// <summary>
	/// Version 1 takes its claimed weapons from the bool, and true gives 3. Version 3 gets the 3
	/// written in that place, so both rows expect 3.
	/// </summary>
	[Theory]
	[InlineData(1, 3)]
	[InlineData(3, 3)]
	public void LoadReadsOlderAndNewerVersions(int version, int claimed)
	{
		using (Play play = new Play(false))
		{
			Directory.CreateDirectory(play.Data);
			WriteSave(play.File("saveData.bin"), version, true);
			SaveData.Init();
			Assert.True(SaveData.SaveOK());
			Assert.Equal(claimed, SaveData.claimedWeapons);
			Assert.Equal(80, SaveData.playerHealth);
			Assert.Equal(new[] { 20, 60 }, SaveData.playerTotalAmmos);
			Assert.Equal(7, SaveData.levelCurrentWave);
		}
	}

	[Fact]
	public void VersionOneWithoutTheRifleClaimsOnlyTheGlock()
	{
		using (Play play = new Play(false))
		{
			Directory.CreateDirectory(play.Data);
			WriteSave(play.File("saveData.bin"), 1, false);
			SaveData.Init();
			// With the version 1 bool false, only the Glock's flag is claimed.
			Assert.Equal(PlayerInformation.GetWeaponFlag(PlayerInformation.Weapon.Glock), SaveData.claimedWeapons);
		}
	}

	[Fact]
	public void UnknownVersionOrCutOffFileLoadsNothing()
	{
		using (Play play = new Play(false))
		{
			Directory.CreateDirectory(play.Data);
			WriteSave(play.File("saveData.bin"), 9, false);
			SaveData.Init();
			Assert.False(SaveData.SaveOK());
			Assert.Contains("Error: Couldn't find a loader for the saved data", play.Lines);
		}
		using (Play play = new Play(false))
		{
			Directory.CreateDirectory(play.Data);
			WriteSave(play.File("saveData.bin"), 2, false);
			byte[] bytes = File.ReadAllBytes(play.File("saveData.bin"));
			// Keeping 20 bytes leaves the version, the int 3 and the first three values. A loader
			// is found for version 2, but it runs out of data partway, which gives the load-failed
			// error rather than the no-loader one.
			File.WriteAllBytes(play.File("saveData.bin"), bytes[..20]);
			SaveData.Init();
			Assert.False(SaveData.SaveOK());
			Assert.Contains("Error: Load failed", play.Lines);
		}
	}

	[Fact]
	public void DeadPlayerIsNotSavedAndUnloadClearsTheLevel()
	{
		using (Play play = new Play(false))
		{
			SaveData.Init();
			SaveData.playerHealth = 10;
			SaveData.levelCurrentWave = 5;
			SaveData.levelTotalKilled = 12;
			Assert.True(SaveData.Save());
			// UnloadSave deletes the file and clears the wave and kill counters. The sum being 0
			// checks both of them at once.
			SaveData.UnloadSave();
			Assert.False(File.Exists(play.File("saveData.bin")));
			Assert.False(SaveData.SaveOK());
			Assert.Equal(0, SaveData.levelCurrentWave + SaveData.levelTotalKilled);

			// Health is still 10, so this Save succeeds and writes the file again. With health 0
			// the next Save returns false and removes that file.
			Assert.True(SaveData.Save());
			SaveData.playerHealth = 0;
			Assert.False(SaveData.Save());
			Assert.False(File.Exists(play.File("saveData.bin")));
			Assert.False(SaveData.SaveOK());
		}
	}

	[Fact]
	public void OptionsSaveAndReadBackEveryValue()
	{
		using (Play play = new Play(false))
		{
			Options options = new Options();
			options.Init();
			options.controls.CurrentStrearing = 1;
			options.controls.thumbsticks[0].SetData(0, 2, 0.25f);
			options.controls.thumbsticks[1].SetData(1, 3, 0.9f);
			Assert.True(options.Save());

			Options read = new Options();
			read.Init();
			Assert.Equal(1, read.controls.CurrentStrearing);
			// Comparing against the object that was written covers all 16 values (2 sticks by 2
			// steerings by 4 entries), including the ones left at their defaults.
			for (int stick = 0; stick < 2; stick++)
				for (int steering = 0; steering < 2; steering++)
					for (int i = 0; i < 4; i++)
						Assert.Equal(options.controls.thumbsticks[stick].GetData(steering, i), read.controls.thumbsticks[stick].GetData(steering, i));
		}
	}

	[Fact]
	public void UnreadableOptionsFileIsDeletedAndDefaultsStay()
	{
		using (Play play = new Play(false))
		{
			Directory.CreateDirectory(play.Data);
			// Init deletes an options file it can't read and keeps the default values that are
			// checked below.
			File.WriteAllBytes(play.File("options.bin"), new byte[] { 7, 0, 0, 0, 1, 0, 0, 0 });
			Options options = new Options();
			options.Init();
			Assert.False(File.Exists(play.File("options.bin")));
			Assert.Equal(0.75f, options.controls.thumbsticks[0].GetData(0, 0));
			Assert.Equal(0.58f, options.controls.thumbsticks[1].GetData(1, 0));
		}
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void FileHelperWritesAndReadsBack(bool encrypt)
	{
		using (Play play = new Play(false))
		{
			Directory.CreateDirectory(play.Data);
			int[] data = { 4, 8, 15, 16, 23, 42 };
			FileHelper.WriteFile(play.File("data.bin"), data, encrypt);
			Assert.Equal(data, FileHelper.ReadFile<int[]>(play.File("data.bin"), encrypt));
			File.WriteAllBytes(play.File("empty.bin"), new byte[0]);
			// An empty file reads back as null in both modes, not as an empty array.
			Assert.Null(FileHelper.ReadFile<int[]>(play.File("empty.bin"), encrypt));
		}
	}
}

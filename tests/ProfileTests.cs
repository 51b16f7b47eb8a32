/*
 * Saves a user profile and reads it back, and checks that the version check deletes outdated
 * profiles. The tests call the profile manager directly inside the test process and share its
 * static state and data folder. That is why they share a collection that runs its tests one at a
 * time with the purchase test. Each test starts from an emptied profiles folder, which is cleared
 * again after it.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("InProcess")]
public class ProfileTests : IDisposable
{
    public ProfileTests()
    {
        // The engine reads the folder once per process; each test starts with no profiles in it.
        if (Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") == null)
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "cafe-profile-" + Guid.NewGuid().ToString("N")));
        // The version and analytics are set up before the profile manager starts, and the folder
        // is emptied before Init so Init finds no old profiles.
        Application.version = "1.0";
        AnalyticsManager.Init();
        UserProfileManager.ClearProfilesFolder();
        UserProfileManager.Init();
    }

    public void Dispose()
    {
        UserProfileManager.ClearProfilesFolder();
    }

    [Fact]
    public void SavedProfileIsReadBackWhole()
    {
        var file = UserProfileManager.CreateProfile();
        var data = file.LoadData();
        data.money = 1234;
        data.days = 9;
        data.mainMood = 0.75f;
        // New profiles already hold CakeBar, which is why the loaded list has it before the added
        // machine.
        data.availbleItems.machines.Add(MachineType.CoffeeMachineBlack);
        data.availbleItems.coffee.Add(CoffeeType.BlackCofee);
        data.dialogueComplete[3] = true;
        data.tutorialComplete[0] = true;
        // The array is replaced outright, so its length and order must survive the save as well.
        data.houseUpgrades = new[] { true, false };
        data.volumeOptions.musicVolume = 0.25f;
        data.Scores.Add(new ScoreInfo(new DateTime(2026, 5, 4), 17));
        file.SaveData(data);

        // LoadProfile has to find the profile created above, since it is the only one in the
        // folder.
        var loaded = UserProfileManager.LoadProfile().LoadData();

        Assert.Equal(1234, loaded.money);
        Assert.Equal(9, loaded.days);
        Assert.Equal(0.75f, loaded.mainMood);
        Assert.Equal(new[] { MachineType.CakeBar, MachineType.CoffeeMachineBlack }, loaded.availbleItems.machines);
        Assert.Equal(new[] { CoffeeType.BlackCofee }, loaded.availbleItems.coffee);
        Assert.True(loaded.dialogueComplete[3]);
        Assert.True(loaded.tutorialComplete[0]);
        Assert.Equal(new[] { true, false }, loaded.houseUpgrades);
        Assert.Equal(0.25f, loaded.volumeOptions.musicVolume);
        var score = Assert.Single(loaded.Scores);
        Assert.Equal(new DateTime(2026, 5, 4), score.DateGameCompleted);
        Assert.Equal(17, score.DaysCount);
    }

    [Fact]
    public void VersionCheckRemovesOnlyOlderProfiles()
    {
        var old = UserProfileManager.CreateProfile();
        old.gameVersion = 0.5f;
        // The lowered version has to be saved to disk, or the check would not see it.
        UserProfileManager.SaveProfile(old.id, old);
        var current = UserProfileManager.CreateProfile();

        // Profiles below 1.0 are deleted, and the newly created profile at the current version
        // stays.
        UserProfileManager.SetActualVersionProfiles(1.0f);

        Assert.Equal(new[] { current.id }, UserProfileManager.GetAllProfiles().Select(p => p.id));
    }
}

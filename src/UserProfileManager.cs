/*
 * Stores each player profile as a JSON file named by its integer id, in a folder under
 * Application.persistentDataPath, using JsonUtility. Listing profiles, checking names and
 * allocating ids all read every file in that folder, so Init must create the folder first.
 * Profiles are picked at random when loaded, pruned by game version, and reset by recreating the
 * file while tutorial progress and scores are carried over.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;

using System;
using System.Xml.Serialization;

public static class UserProfileManager {

	private static readonly string gameDataConfigPath = "Configs/GameDataConfigs";
    private static readonly string profilesPath= "Configs/UserProfiles";
	public static readonly string profileDefaultName = "Player";

    public static void Init()
	{
		if (!Directory.Exists(Path.Combine(Application.persistentDataPath, profilesPath)))
		{
			Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, profilesPath));
		}
	}

    public static GameDataFile CreateProfile() {
		int profileId = GetNewId();
		return CreateProfile(profileId);
	}

	// Create new profile file with given profile id
	public static GameDataFile CreateProfile(int id)
	{
		var configs = Resources.Load<GameDataGeneralConfigs>(gameDataConfigPath);
		GameDataFile dataFile=new GameDataFile();
        dataFile.CreateProfile(profileDefaultName, id, configs.dialogues.Count, configs.tutorials.Count);
		string json = JsonUtility.ToJson(dataFile);
		var file = Path.Combine(Application.persistentDataPath, Path.Combine(profilesPath, id.ToString() + ".json"));
		// WriteAllText overwrites any file that already exists for this id.
		File.WriteAllText(file, json);
        DevToDev.Analytics.Tutorial(-1);
        return dataFile;
	}

	public static GameDataFile LoadProfile(int id)
	{
			string file = Path.Combine(Application.persistentDataPath, Path.Combine(profilesPath, (id.ToString() + ".json")));
			string json = File.ReadAllText(file);
			GameDataFile dataFile = new GameDataFile();
		    // FromJsonOverwrite fills the new object in place, and fields missing from the JSON
		    // keep their constructor defaults.
		    JsonUtility.FromJsonOverwrite(json, dataFile);
			return dataFile;
	}

	public static GameDataFile LoadProfile()
	{
		return TryLoadRandomProfile();
	}

	/// <summary>
	/// This picks one stored profile at random, because the upper bound of Random.Range is
	/// exclusive for ints, and it returns null when the folder holds no profiles.
	/// </summary>
	static GameDataFile TryLoadRandomProfile()
	{
		List<GameDataFile> list = GetAllProfiles();
		GameDataFile profileData = null;
		if (list.Count > 0) {
			profileData=LoadProfile(list[UnityEngine.Random.Range(0, list.Count)].id);
		}
		return profileData;
	}

	public static void SaveProfile(int id, GameDataFile dataFile)
	{
		string json = JsonUtility.ToJson(dataFile);
		var file = Path.Combine(Application.persistentDataPath, Path.Combine(profilesPath, id.ToString() + ".json"));
		File.WriteAllText(file, json);
	}

	public static List<GameDataFile> GetAllProfiles()
	{
		string path = Path.Combine(Application.persistentDataPath, profilesPath);
		// Every file in the folder is treated as a profile, so its name without the extension must
		// parse as an int, or int.Parse throws a FormatException.
		string[] profileFiles = Directory.GetFiles(path);
		List<GameDataFile> list = new List<GameDataFile>();
		foreach (string file in profileFiles)
		{
			list.Add(LoadProfile(int.Parse(Path.GetFileNameWithoutExtension(file))));
		}
		return list;
	}

	public static void RenameProfile(int profile, string newName)
	{
		GameDataFile data = LoadProfile(profile);
		data.userName = newName;
		SaveProfile(profile, data);
	}

	public static void RemoveProfile(int profile)
	{
		var file = Path.Combine(Application.persistentDataPath, Path.Combine(profilesPath, profile.ToString() + ".json"));
		File.Delete(file);
	}

	public static string CorrectProfileName(string source)
	{
		// Each character the platform forbids in file names is replaced with an underscore, so for
		// example "a/b" becomes "a_b".
		foreach (var symbol in Path.GetInvalidFileNameChars())
		{
			source = source.Replace(symbol, '_');
		}
		return source;
	}

	// return not existing id
	private static int GetNewId()
	{
		int possibleId = UnityEngine.Random.Range(0,1000);
		if (GetAllProfiles().Contains(GetAllProfiles().Find(x => x.id == possibleId)))
			return GetNewId();
		else
			return possibleId;

	}

	public static bool NameExists(string userName)
	{
		var allProfiles = GetAllProfiles();
        // The names are compared with ==, so the match is exact and case-sensitive.
        return allProfiles.Contains(allProfiles.Find(x => x.userName == userName));
	}


	public static void ClearProfilesFolder() {
		if (Directory.Exists(Path.Combine(Application.persistentDataPath, profilesPath))) {
           // The recursive delete removes the folder together with all profile files, and Init
           // must run afterwards to recreate it.
           Directory.Delete(Path.Combine(Application.persistentDataPath, profilesPath), true);
		}

	}

    /// <summary>
    /// Deletes each profile whose stored gameVersion is below the threshold; for example, with a
    /// threshold of 1.2 a profile saved at 1.1 is removed and one saved at 1.2 is kept. Any
    /// failure, including a bad file name or an IO error, is rethrown as this UnityException.
    /// </summary>
    public static void SetActualVersionProfiles(float lastCompatibleGameVersion) {
		try {
			List<GameDataFile> incompatibleProfiles = GetAllProfiles();
			foreach (var profile in incompatibleProfiles)
			{
				if (profile.gameVersion < lastCompatibleGameVersion)
				{
					RemoveProfile(profile.id);
				}
			}
		}
		catch {
			throw new UnityException("Profiles folder does not exists");
		}
	}


    /// <summary>
    /// The order matters here: the old data is read before its file is deleted, then a fresh
    /// profile is written under the same id and saved again with the copied tutorial flags and
    /// score list, so only those two survive a reset.
    /// </summary>
    public static GameDataFile ResetProfile(int id) {
			GameDataFile oldProfile = LoadProfile(id);
			UserProfileManager.RemoveProfile(id);
		GameDataFile file = CreateProfile(id);
		file.tutorialComplete = new List<bool>(oldProfile.tutorialComplete);
		file.Scores = oldProfile.Scores; // load out scores to new profile
		SaveProfile(id, file);
		return file;
    }
}

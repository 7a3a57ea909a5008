using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Loads and saves the player statistics as XML in the persistent data folder.
/// </summary>
public static class IOManager {
	private const string FileName = "PlayerStatistics.xml";

	public static PlayerStatistics PlayerStatistics { get; private set; }

	/// <summary>
	/// Starts new statistics when none are saved yet.
	/// </summary>
	public static void Load() {
		string path = Path.Combine(Application.persistentDataPath, FileName);

		if (File.Exists(path)) {
			using (FileStream stream = File.OpenRead(path)) {
				PlayerStatistics = (PlayerStatistics) new XmlSerializer(typeof(PlayerStatistics)).Deserialize(stream);
			}
		} else {
			PlayerStatistics = new PlayerStatistics();
		}
	}

	public static void Save() {
		Directory.CreateDirectory(Application.persistentDataPath);

		using (FileStream stream = File.Create(Path.Combine(Application.persistentDataPath, FileName))) {
			new XmlSerializer(typeof(PlayerStatistics)).Serialize(stream, PlayerStatistics);
		}
	}
}

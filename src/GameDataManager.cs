/*
 * Loads the stage table lazily. The first read of Instance creates the manager, which parses
 * Resources/Data/StageData.xml with XmlSerializer into a list of RawStageData. Look-ups search
 * that list by stage number. GetStageData copies selected fields into a new StageData, while the
 * wave look-up returns the stage's own list.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Reads Resources/Data/StageData.xml once and answers stage and wave look-ups.
/// </summary>
public class GameDataManager
{
	static GameDataManager instance;

	public static GameDataManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new GameDataManager();
			}

			return instance;
		}
	}

	List<RawStageData> stages;

	GameDataManager()
	{
		TextAsset asset = Resources.Load<TextAsset>("Data/StageData");
		XmlSerializer serializer = new XmlSerializer(typeof(StageDataTable));

		using (StringReader reader = new StringReader(asset.text))
		{
			stages = ((StageDataTable)serializer.Deserialize(reader)).stages;
		}
	}

	public RawStageData GetRawStageData(int stage)
	{
		// Find returns null when no stage has that number, and both methods below then dereference
		// that null.
		return stages.Find(s => s.stage == stage);
	}

	public StageData GetStageData(int stage)
	{
		RawStageData raw = GetRawStageData(stage);

		StageData data = new StageData();
		data.Index = raw.stage;
		data.Success_Condition = raw.successCondition;
		data.MaxBlockValue = raw.maxBlockValue;
		data.Enemy_Attack_Turn = raw.enemyAttackTurn;
		return data;
	}

	public List<WaveData> GetWaveDataListByStageIndex(int index)
	{
		return GetRawStageData(index).waves;
	}
}

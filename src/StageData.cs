using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// One stage as the data file lists it, with its waves.
/// </summary>
public class RawStageData
{
	[XmlAttribute] public int stage;
	[XmlAttribute] public int enemyAttackTurn;
	[XmlAttribute] public int missileCount;
	[XmlAttribute] public int maxBlockValue;
	[XmlAttribute] public eSuccessCondition successCondition;

	[XmlElement("Wave")] public List<WaveData> waves = new List<WaveData>();
}

/// <summary>
/// The rules of play for one stage; Index is the stage number its waves are listed under.
/// </summary>
public class StageData
{
	public int Index;
	public eSuccessCondition Success_Condition;
	public int MaxBlockValue;
	public int Enemy_Attack_Turn;
}

public class WaveData
{
	[XmlElement("Enemy")] public List<Enemy_Data> enemies = new List<Enemy_Data>();
}

/// <summary>
/// One invader of a wave: its value, grid column x and row y, and how many rows it steps down per
/// attack.
/// </summary>
public class Enemy_Data
{
	[XmlAttribute] public int Value;
	[XmlAttribute] public int X;
	[XmlAttribute] public int Y;
	[XmlAttribute] public bool IsBoss;
	[XmlAttribute] public int Down_Tile_Count = 1;
}

[XmlRoot("Stages")]
public class StageDataTable
{
	[XmlElement("Stage")] public List<RawStageData> stages = new List<RawStageData>();
}

using System.Collections.Generic;

/// <summary>
/// The living invaders of one wave.
/// </summary>
public class EnemyManagerCore
{
	public List<Enemy> enemyList = new List<Enemy>();
}

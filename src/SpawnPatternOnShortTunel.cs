/*
 * Spawns the next tunnel pattern 40 units ahead of this object on every re-enable, skipping the
 * first enable.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class SpawnPatternOnShortTunel : MonoBehaviour
{
	[SerializeField]
	private PatternObstacleController _spawnedPattern;

	private bool _bCanSpawn;

	private void OnEnable()
	{
		if (_bCanSpawn)
		{
			_spawnedPattern = SpawningController.Instance.SpawnNextPatternForTunel(transform.position.z + 40f);
		}
		else
		{
			_bCanSpawn = true;
		}
	}
}

using UnityEngine;

/// <summary>
/// A group of enemies kept hidden until the mission calls them out.
/// </summary>
public class EnemySpawnersController : MonoBehaviour {
	[SerializeField]	private GameObject[] enemies;

	public	 void InitEnemies(){
		foreach (var item in enemies) {
			item.SetActive(true);
		}
	}
}

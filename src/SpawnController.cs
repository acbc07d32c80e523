/*
 * Spawns a wave of four enemies on each sunrise. Each enemy is parented to this object and spaced
 * spawnDelayInSeconds apart. Spawn points are found by name in Start, and the subscription is also
 * made there, so a sunrise before Start is missed.
 */
using System.Collections;
using UnityEngine;

public class SpawnController : MonoBehaviour
{
    public GameObject Enemy;
    public float spawnDelayInSeconds = 1;
    GameObject leftSpawner;
    GameObject rightSpawner;
    int daysPassed = 0;
    


    // Use this for initialization
    void Start()
    {
        EventManager.SubscribeSunrise(StartNextWave);
        leftSpawner = GameObject.Find("LeftSpawn");
        rightSpawner = GameObject.Find("RightSpawn");
    }

    void OnDestroy()
    {
        EventManager.UnsubscribeSunrise(StartNextWave);
    }
	
	// Update is called once per frame
	void Update()
    {
	}

    void StartNextWave()
    {
        // Incremented before the wave starts, so SpawnEnemies sees this day's count.
        daysPassed++;
        StartCoroutine(SpawnEnemies());
    }

    IEnumerator SpawnEnemies()
    {
        GameObject spawnParent;
        // Sides alternate by day: the first sunrise makes daysPassed 1, so enemies come from the
        // left, and day 2 uses the right.
        if (daysPassed % 2 == 0)
        {
            spawnParent = rightSpawner;
        }
        else
        {
            spawnParent = leftSpawner;
        }

        for (int i = 0; i < 4; i++)
        {
            GameObject newEnemy = Instantiate(Enemy, spawnParent.transform.position, spawnParent.transform.rotation);
            newEnemy.transform.parent = this.gameObject.transform;
            yield return new WaitForSeconds(spawnDelayInSeconds);
        }
        yield return null;
    }
}

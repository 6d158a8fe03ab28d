/*
 * Spawns a random batch of enemies around this object when Spawn is called. It works in two
 * passes: the first picks a type from 0 to 3 for each enemy, and the second picks a spot for each
 * one inside a circle on the x–z plane. The circle's radius comes from the attached
 * SphereCollider.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class EnemySpawner : MonoBehaviour
{
    public GameObject Warrior; // Goblin wojownik
    public GameObject Archery; // Goblin strzelec
    public GameObject Szchaman; // Szamana
    public GameObject HobGoblin;

    private int enemyCount;
    public int EnemyCountMax = 12;
    public int EnemyCountMin = 2;

    public void Spawn()
    {
        // The integer overload of Range excludes the maximum, so the defaults give 2 to 11
        // enemies; if min equals max, exactly min are spawned.
        enemyCount = UnityEngine.Random.Range(EnemyCountMin, EnemyCountMax);

        List<int> enemyType = new List<int>();
        for (int i = 0 ; i < enemyCount; i++)
        {
            /* Losuje typ przeciwnika do tablicy `enemyType` od 0-3 */
            var type = UnityEngine.Random.Range(0, 4);

            enemyType.Add(type);
        }

        /* Pobiera SPhere generatora */
        SphereCollider sphere = gameObject.GetComponent<SphereCollider>();
        for (int i = 0; i < enemyCount ; i++)
        {
            /* Losowo generuje w okręgu wartość którą przyjmują x i z */
            Vector2 circlePos = UnityEngine.Random.insideUnitCircle * sphere.radius;

            float x = transform.position.x + circlePos.x;
            float z = transform.position.z + circlePos.y;

            // Each case index lines up with the Range(0, 4) draw above, one prefab per value.
            switch(enemyType[i])
            {
                case 0: // Goblin Warrior
                    Create(x, z, Warrior);
                break;
                case 1: // Goblin Archery
                    Create(x,z,Archery);
                break;
                case 2: // Goblin Magic
                    Create(x, z, Szchaman);
                break;
                case 3: // Hob-Gobling
                    Create(x, z, HobGoblin);
                break;
            }
        }
        
    }
    private void Create(float x, float z, GameObject type)
    {
        // Every enemy appears at the fixed height 1.5 with no rotation, whatever the spawner's own
        // height.
        Instantiate(type, new Vector3(x, 1.5f, z), Quaternion.identity);
    }
}

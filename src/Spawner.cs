/*
 * Keeps balloons as obstacles and battle ships as enemies around the Player-tagged object. Start
 * fills the shell between noSpawnRange and spawnRange. Each Update checks one entry of each list,
 * destroys it past deletRange, then tops both lists up between the camera's far clip plane and
 * spawnRange. The enemy target grows with LevelManager.lv.
 */
using UnityEngine;
using System.Collections.Generic;

public class Spawner : MonoBehaviour
{
    public GameObject balloon;
    public GameObject battleShip;

    public float noSpawnRange = 100;
    public float spawnRange = 2000;
    public float deletRange = 3000;
    public int obstacleNumber = 40;

    List<GameObject> obstacle = new List<GameObject>();
    List<GameObject> enemy = new List<GameObject>();

    Transform player;

    /// <summary>
    /// Round-robin cursors: one entry of each list is checked per frame, wrapping to 0 at the end.
    /// </summary>
    int index_o;
    int index_e;
    int spawnPerLv_e = 2;

    // Use this for initialization
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;

        spawn(obstacleNumber, spawnPerLv_e, noSpawnRange, spawnRange);
    }

    // Update is called once per frame
    void Update()
    {
        if (index_o < obstacle.Count)
        {
            float dist = (obstacle[index_o].transform.position - player.position).magnitude;
            if (dist > deletRange)
            {
                Destroy(obstacle[index_o]);
                // The next entry shifts into this slot while the cursor still advances, so it is
                // checked on a later pass.
                obstacle.RemoveAt(index_o);
            }
            index_o++;
        }
        else
        {
            index_o = 0;
        }
        if (index_e < enemy.Count)
        {
            float dist = (enemy[index_e].transform.position - player.position).magnitude;
            if (dist > deletRange)
            {
                Destroy(enemy[index_e]);
                enemy.RemoveAt(index_e);
            }
            index_e++;
        }
        else
        {
            index_e = 0;
        }

        // Level 3 with 4 enemies alive spawns 2 more; a zero or negative count spawns none.
        // Spawning beyond the far clip plane keeps new objects out of view.
        spawn(obstacleNumber - obstacle.Count, spawnPerLv_e * LevelManager.lv - enemy.Count,
            Camera.main.farClipPlane, spawnRange);
    }

    /// 指定した数だけランダムな位置にオブジェクトをスポーンさせる。
    /// スポーン位置の距離はareaMin～areaMaxで決められる。
    void spawn(int obstacleNum, int enemyNum, float areaMin, float areaMax)
    {
        // Each pass adds an obstacle while i < obstacleNum and an enemy while i < enemyNum.
        for (int i = 0; i < Mathf.Max(obstacleNum, enemyNum); i++)
        {
            Vector3 spawnPos;
            float dist;
            if (i < obstacleNum)
            {
                spawnPos.x = Random.Range(-1.0f, 1.0f);
                spawnPos.y = Random.Range(-1.0f, 1.0f);
                spawnPos.z = Random.Range(-1.0f, 1.0f);
                dist = Random.Range(areaMin, areaMax);
                // A random cube point becomes a direction, scaled to a distance between areaMin
                // and areaMax.
                spawnPos = spawnPos.normalized * dist;

                obstacle.Add(Instantiate(balloon, player.position + spawnPos, Quaternion.identity) as GameObject);
            }
            if (i < enemyNum)
            {
                spawnPos.x = Random.Range(-1.0f, 1.0f);
                spawnPos.y = Random.Range(-1.0f, 1.0f);
                spawnPos.z = Random.Range(-1.0f, 1.0f);
                dist = Random.Range(areaMin, areaMax);
                spawnPos = spawnPos.normalized * dist;

                enemy.Add(Instantiate(battleShip, player.position + spawnPos, Quaternion.identity) as GameObject);
            }
        }
    }
}

/*
 * Fills a level section with a random number of platforms at distinct spawn points. Spawn points
 * are the children of a "LevelSpawns" object found on the section passed to setup, and sections
 * tagged "EmptySection" get no platforms.
 */
using System.Collections.Generic;
using UnityEngine;

public class Section : MonoBehaviour {

  public int minimumPlatforms;

  public Platform[] platforms;

  List<Transform> platformSpawnPoints = new List<Transform>();

  public void SectionSetup(Section newSection, Vector3 nextPosition){
    if(this.gameObject.tag != "EmptySection"){
      FindPlatformSpawnPoints(newSection);
      SpawnPlatforms();
    }
  }

    void FindPlatformSpawnPoints(Section section){
      Transform platformSpawns = section.transform.Find("LevelSpawns");

      int children = platformSpawns.transform.childCount;

      for(int i = 0; i < children; ++i){
        platformSpawnPoints.Add(platformSpawns.transform.GetChild(i));
      }
    }

    void SpawnPlatforms(){
      //determine random amount of platforms to spawn
      int platformsToSpawn = Random.Range(minimumPlatforms, platformSpawnPoints.Count);

      //iterate through platforms
      for(int i = 0; i < platformsToSpawn; ++i){
        //determine which platformSpawn to spawn at
        int spawnIndex = Random.Range(0, platformSpawnPoints.Count);
        //which platform should be spawn
        int platformIndex = Random.Range(0, platforms.Length);
        //create new platform
        Platform newPlatform = Instantiate(platforms[platformIndex]);
        //set parent
        newPlatform.transform.parent = this.transform;
        newPlatform.transform.localPosition = platformSpawnPoints[spawnIndex].transform.localPosition;
        // Removing the used point keeps two platforms from sharing one.
        platformSpawnPoints.RemoveAt(spawnIndex);
      }

    }

    void SpawnBombs(){
    }

}

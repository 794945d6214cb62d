/*
 * Keeps a queue of level sections ahead of the runner, destroying the oldest once the runner
 * passes it by the recycling offset and appending a new one each time. Sections are placed
 * sectionLength apart; index 0 is the empty section and the rest are chosen at random. Near each
 * boss-fight distance empty sections are placed, and passing that distance activates the boss and
 * moves the next fight further out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SectionManager : MonoBehaviour {

  public Section[] sections;
  public Transform runner;
  public int sectionLength;
  public int concurrentSections;
  public float recyclingOffset;
  public Vector3 startPosition;
  public Boss boss;
  public int distanceBetweenFights;

  int distanceToBossFight;
  int numberOfBossFights;
  Vector3 nextPosition;
  bool bossFightActive = true;

  Queue<Section> sectionQueue = new Queue<Section>();

  // Use this for initialization
  void Start () {
    nextPosition = startPosition;
    UpdateDistanceToBossFight();
    SpawnEmptySection();
    // Together with the empty first section this makes concurrentSections sections.
    for(int i = 0; i < concurrentSections - 1; ++i){
      DetermineSectionSpawn();
    }
  }

  // Update is called once per frame
  void Update () {
    CheckForRecycling();
    UpdateBossFightStatus();
  }

    void SpawnEmptySection(){
      Section newSection = Instantiate(sections[0], nextPosition, Quaternion.identity);
      newSection.SectionSetup(sections[0], nextPosition);
      sectionQueue.Enqueue(newSection);

      nextPosition = new Vector3((nextPosition.x + sectionLength),nextPosition.y,0);
    }

    void SpawnSection(){
      // Starts at 1 because sections[0] is kept for the empty section.
      int i = Random.Range(1, sections.Length);

      Section newSection = Instantiate(sections[i], nextPosition, Quaternion.identity);
      newSection.SectionSetup(sections[i], nextPosition);
      sectionQueue.Enqueue(newSection);

      nextPosition = new Vector3((nextPosition.x + sectionLength),nextPosition.y,0);
    }

    void CheckForRecycling(){
      if(sectionQueue.Peek().transform.position.x + recyclingOffset < runner.transform.position.x){
        Section toReuse = sectionQueue.Dequeue();
        Destroy(toReuse.gameObject);

        DetermineSectionSpawn();
      }
    }

    void DetermineSectionSpawn(){
      // Any section starting within 50 units after the fight distance is empty.
      if(nextPosition.x < distanceToBossFight || nextPosition.x > distanceToBossFight + 50){
        SpawnSection();
      } else {
        SpawnEmptySection();
      }
    }

    void UpdateBossFightStatus(){
      if(runner.transform.position.x > distanceToBossFight && bossFightActive  && !boss.gameObject.activeSelf){
        boss.gameObject.SetActive(true);
        boss.StartBossFight(numberOfBossFights);
        UpdateDistanceToBossFight();
      }
    }

    void UpdateDistanceToBossFight(){
      numberOfBossFights++;
      // Gaps grow each fight: with distanceBetweenFights 100, fights come at x 100, 300, 600.
      distanceToBossFight += distanceBetweenFights * numberOfBossFights;
    }
}

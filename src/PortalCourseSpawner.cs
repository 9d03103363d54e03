using UnityEngine;

public class PortalCourseSpawner : MonoBehaviour
{

    public GameObject[] block;

    private int rotationIndex;

    private int rotation = 0;
    private float spacing = 2.4f;
    private float timeToSpawn = 0.15f;
    private float currentX = 2.8f;
    private float timeToSpawnDecrease = 0.05f;
    private int levelRolls = 0;

    private float timeToDelete = 3;

    void Start()
    {
        Instantiate(block[0], new Vector3(currentX, 1.3f, 0), Quaternion.identity);
        currentX += spacing;
    }

    void Update()
    {
        //starts the timer to spawn a block
        timeToSpawn -= Time.deltaTime;
        // This grows per frame, not per second, so the speed-up depends on frame rate. It stops at
        // 0.25 so that the spawn interval stays above zero.
        timeToSpawnDecrease = Mathf.Min(timeToSpawnDecrease + 0.00005f, 0.25f);
        if (timeToSpawn <= 0)
        {
            GameObject lastBlock; // the last planted block. if u spawn a block vertically always set this to your block.

            //start spawning stuff here
            if (UnityEngine.Random.Range(0,20)==15)
            {
                lastBlock = Instantiate(block[1], new Vector3(currentX + 4.6f, 1.3f, 0), Quaternion.identity);
                currentX += spacing;
                Instantiate(block[1], new Vector3(currentX + 4.6f, 1.3f, 0), Quaternion.identity);
                // The gap shifts the running rotation by 135 before this step's tilt is added.
                rotation += 135;
            }
            else if (UnityEngine.Random.Range(0, 20) is > 8 and < 13)
            {
                // The int overload excludes the max, so indices 2 to 12 are used and block needs
                // at least 13 entries.
                int buildingIndex = UnityEngine.Random.Range(2, 13);
                currentX += spacing;
                lastBlock = Instantiate(block[buildingIndex], new Vector3(currentX, 1.3f, 0), Quaternion.identity);
                currentX += spacing;
            }
            else
            {
                lastBlock = Instantiate(block[0], new Vector3(currentX, 1.3f,0), Quaternion.identity);
            }
            //rotation setter
            if (UnityEngine.Random.Range(0, 10) == 6)
            {
                //makes u do a loop the loop
                currentX += spacing;
                GameObject deathloop = Instantiate(block[0], new Vector3(currentX, 1.3f, 0), Quaternion.identity);
                rotation += 180;
                deathloop.transform.Rotate(new Vector3(rotation, 0, 0));
            }
            else
            {
                //randomly rotates it up or down 45 deegres
                //make sure rotation change isnt done twice in a set of blocks
                rotationIndex = UnityEngine.Random.Range(-1, 2);
                if (rotationIndex == 0)
                {
                    rotation += 45;
                }
                else if (rotationIndex == -1)
                {
                    rotation -= 45;
                }
                else if(levelRolls > 2)
                {
                    //if you don't go up of down it surves as a randomiser for the next one.
                    rotationIndex = (UnityEngine.Random.Range(0, 2));
                    if(rotationIndex == 1)
                    {
                        rotation += 45;
                    }
                    else
                    {
                        rotation -= 45;
                    }
                    // levelRolls counts the level rolls since the last forced tilt; the fourth such
                    // roll tilts instead.
                    levelRolls = 0;
                }
                else
                {
                    levelRolls++;
                }
            }
            // rotation is a running total, so each piece gets the sum of all tilts so far, not
            // just this step's change.
            lastBlock.transform.Rotate(new Vector3(rotation, 0, 0));
            currentX += spacing;
            timeToSpawn = 0.35f;
            // The interval shrinks as timeToSpawnDecrease grows; after 2000 frames it is
            // 0.35 - (0.05 + 0.1) = 0.2 s, and from 4000 frames on 0.1 s.
            timeToSpawn -= timeToSpawnDecrease;
        }
        timeToDelete -= Time.deltaTime;
        if(timeToDelete <= 0)
        {
            timeToDelete = 3 - timeToSpawnDecrease;
        }
    }
}

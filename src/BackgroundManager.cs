/*
 * Lays a row of background copies side by side under the camera and recycles them. When the front
 * piece falls more than offsetDistance behind the camera, it jumps to the right end of the row.
 * The queue order matches the left-to-right order, so only the front piece ever needs checking.
 * StopBackgroundMoving passes a freeze on to every piece.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BackgroundManager : MonoBehaviour
{
    public GameObject mainCamera;
    public GameObject boss;

    public Background backgroundSprite;

    public int yPos;

    public int numberOfPieces = 2;

    public int offsetDistance = 70;

    private Queue<Background> backgroundQueue;
    private float backgroundLength;

    void Start()
    {
        // Pieces are spaced 5 units less than the sprite's width, so neighbouring pieces overlap.
        backgroundLength = backgroundSprite.GetComponent<Renderer>().bounds.size.x - 5;

        float xPos = 0;
        backgroundQueue = new Queue<Background>();

        for (int i = 0; i < numberOfPieces; i++)
        {
            Background newBackground = Instantiate(backgroundSprite);

            backgroundQueue.Enqueue(newBackground);

            newBackground.transform.parent = mainCamera.transform;
            // The first piece sits at x -10, and each later piece is one backgroundLength further
            // right.
            newBackground.transform.position = new Vector3(xPos - 10, yPos, 10);

            xPos += backgroundLength;
        }
    }

    void Update()
    {
        // Peek needs at least one piece, so numberOfPieces must be 1 or more.
        if (backgroundQueue.Peek().transform.position.x < (mainCamera.transform.position.x - offsetDistance))
        {
            Background toMove = backgroundQueue.Peek();

            backgroundQueue.Dequeue();
            // Trace with 3 pieces at 0, L and 2L: the piece at 0 is dequeued, the new front is at
            // L, and the moved piece goes to L + 2L = 3L, just right of the last one.
            toMove.transform.position = new Vector2(backgroundQueue.Peek().transform.position.x + backgroundLength * (numberOfPieces - 1), toMove.transform.position.y);
            backgroundQueue.Enqueue(toMove);
        }
    }

    public void StopBackgroundMoving(bool state)
    {
        foreach (Background background in backgroundQueue)
        {
            background.StopBackgroundMoving(state);
        }
    }
}

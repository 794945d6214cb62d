/*
 * Keeps this object at the runner's x plus offset.x, using the offset's y and z as fixed
 * coordinates. The offset can ease toward a new value through a coroutine that moves it 0.5 units
 * per physics step, or it can be set at once. Both paths write targetOffset, which the coroutine
 * reads on every step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FollowRunner : MonoBehaviour
{
    public Transform runner;
    public Vector3 offset;
    private Vector3 targetOffset;

    void Update()
    {
        // Only x tracks the runner; y and z come straight from the offset.
        this.transform.position = new Vector3(runner.transform.position.x + offset.x, offset.y, offset.z);
    }

    public void UpdatePositionFromRunner(Vector3 newOffset)
    {
        targetOffset = newOffset;
        StartCoroutine(MoveToNewPosition());
    }

    public void UpdatePositionFromRunnerInstant(Vector3 newOffset)
    {
        // Jumps straight to the offset; a MoveToNewPosition still running stops there.
        offset = newOffset;
        targetOffset = newOffset;
    }

    IEnumerator MoveToNewPosition()
    {
        while (offset != targetOffset)
        {
            // MoveTowards returns the target exactly once it is within reach, so the equality test
            // ends the loop. Example: (0,0,0) to (40,0,0) takes 80 steps.
            offset = Vector3.MoveTowards(offset, targetOffset, 0.5f);
            yield return new WaitForFixedUpdate();
        }
    }
}

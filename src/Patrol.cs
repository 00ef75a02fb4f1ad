using UnityEngine;

public class Patrol : MonoBehaviour
{
    public Transform[] patrolPoints;
    private int currentPoint;
    public float moveSpeed;

    // Start is called before the first frame update
    void Start()
    {
        // An empty patrolPoints array throws here, so at least one point is required.
        transform.position = patrolPoints[0].position;
        currentPoint = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // Exact equality works because MoveTowards lands exactly on the target once it is within
        // one step.
        if(transform.position == patrolPoints[currentPoint].position)
        {
            currentPoint++;
        }
        // After the last point it wraps to the first, so the route loops.
        if(currentPoint >= patrolPoints.Length)
        {
            currentPoint = 0;
        }

        transform.position = Vector3.MoveTowards(transform.position,
            patrolPoints[currentPoint].position, moveSpeed * Time.deltaTime);
        
    }
}

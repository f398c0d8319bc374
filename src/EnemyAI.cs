/*
 * Moves a NavMesh agent toward a target in one-unit steps along a single axis at a time on the XY
 * plane. It picks the next waypoint only once the agent is within 0.05 of the previous one.
 * Rotation and up-axis updates are off, so the agent does not turn the transform.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;

public class EnemyAI : MonoBehaviour
{

    [SerializeField]
    private Transform target;

    private UnityEngine.AI.NavMeshAgent agent;

    private Vector3 movePos;
    private bool isArrived;

    private void Start()
    {

        agent = GetComponent<UnityEngine.AI.NavMeshAgent>();

        agent.updateUpAxis = false;
        agent.updateRotation = false;

        movePos = transform.position;

    }

    private void Update()
    {
        

        if (Vector2.Distance(transform.position, movePos) < 0.05f && !isArrived)
        {

            Vector3 distance = transform.position - target.position;

            Debug.Log(distance);
            // The axis with the larger gap wins, and ties go to x. For example, an offset of (-3,
            // 2) from the target gives a step of +1 on x.
            if (Mathf.Abs(distance.x) >= Mathf.Abs(distance.y))
            {

                if (distance.x < 0)
                    movePos += new Vector3(1, 0, 0);
                else 
                    movePos += new Vector3(-1, 0, 0);
            
            }
            else if (Mathf.Abs(distance.y) > Mathf.Abs(distance.x))
            {
                
                if (distance.y < 0)
                    movePos += new Vector3(0, 1, 0);
                else 
                    movePos += new Vector3(0, -1, 0);

            }

            agent.SetDestination(movePos);

        }

        if (Vector2.Distance(transform.position, target.position) < 0.05f)
        {

            agent.SetDestination(target.position);
            
            isArrived = true;

        }

    }


}
